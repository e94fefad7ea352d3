/*
 * Exposes the recording-device endpoints as callback-style calls built on ClientBase.PerformAsync.
 * Each method posts a request object to a path under /recordingdevice. The request carries one
 * channel number, or no fields for the channel count. Each method names the response type to
 * deserialize into and turns the untyped result into a typed success callback. Failures go to the
 * error callback. Either callback may be null, in which case that outcome is simply dropped. Every
 * method is virtual and can be overridden on its own.
 */
using QuasaNor.Api;
using QuasaNor.Api.Requests.Core.RecordingDevice;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace QuasaNor.Client
{
    public class RecordingDeviceClient : ClientBase
    {
        public RecordingDeviceClient(INetworkService networkService, IJsonSerializer jsonSerializer) 
            : base(networkService, jsonSerializer)
        {
        }

	    /// <summary>
	    /// channelNumber is sent as given, with no range check in this method.
	    /// </summary>
	    public virtual Task GetRecordingStatus(int channelNumber, Action<GetRecordingStatusResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/status", HttpMethod.Post, new GetRecordingStatusRequest
		    {
			    ChannelNumber = channelNumber
		    }, typeof(GetRecordingStatusResponse), o =>
		    {
				// The `as` cast gives null instead of throwing when the result is not a
				// GetRecordingStatusResponse, so success may receive null.
				success?.Invoke(o as GetRecordingStatusResponse);
			} , exception =>
		    {
				// The exception is forwarded unchanged; with a null error callback it is
				// discarded.
				error?.Invoke(exception);
		    });
	    }

	    public virtual Task StartRecording(int channelNumber, Action<StartRecordingResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/startrecording", HttpMethod.Post, new StartRecordingRequest
		    {
			    ChannelNumber = channelNumber
		    }, typeof(StartRecordingResponse), o => {success?.Invoke(o as StartRecordingResponse); } , exception =>
		    {
			    error?.Invoke(exception);
		    });
		}

	    public virtual Task StopRecord(int channelNumber, Action<StopRecordingResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/stoprecording", HttpMethod.Post, new StopRecordingRequest
		    {
			    ChannelNumber = channelNumber
		    }, typeof(StopRecordingResponse), o => {success?.Invoke(o as StopRecordingResponse); } , exception =>
		    {
			    error?.Invoke(exception);
		    });
	    }

	    public virtual Task ToggleRecording(int channelNumber, Action<ToggleRecordingResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/togglerecording", HttpMethod.Post, new ToggleRecordingRequest
		    {
			    ChannelNumber = channelNumber
		    }, typeof(ToggleRecordingResponse), o => { success?.Invoke(o as ToggleRecordingResponse); }, exception =>
		    {
			    error?.Invoke(exception);
		    });
	    }

	    public virtual Task CaptureStill(int channelNumber, Action<CaptureStillResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/capturestill", HttpMethod.Post, new CaptureStillRequest
		    {
			    ChannelNumber = channelNumber
		    }, typeof(CaptureStillResponse), o => { success?.Invoke(o as CaptureStillResponse); }, exception =>
		    {
			    error?.Invoke(exception);
		    });
	    }

	    /// <summary>
	    /// The request object has no fields because the channel count takes no parameters.
	    /// </summary>
	    public virtual Task GetNumberOfChannels(Action<NumberOfChannelsResponse> success, Action<Exception> error)
	    {
		    return PerformAsync("/recordingdevice/numberofchannels", HttpMethod.Post, new NumberOfChannelsRequest
		    {
		    }, typeof(NumberOfChannelsResponse), o => { success?.Invoke(o as NumberOfChannelsResponse); }, exception =>
		    {
			    error?.Invoke(exception);
		    });
	    }

		/// <summary>
		/// The value matches the path prefix used by every endpoint in this class.
		/// </summary>
		public override string ServiceName => "recordingdevice";
    }
}
