/*
 * Asks the recorder to capture a still on a numbered channel; the response echoes that channel.
 */
namespace QuasaNor.Api.Requests.Core.RecordingDevice
{
    public class CaptureStillRequest : BaseRequest
    {
        public int ChannelNumber { get; set; }
    }

    public class CaptureStillResponse : BaseResponse
    {
        public int ChannelNumber { get; set; }
    }
}
