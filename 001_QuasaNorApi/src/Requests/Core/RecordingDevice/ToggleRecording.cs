using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.RecordingDevice
{
    /// <summary>
    /// Toggles the recording state. If he device is active and not recording, then it will start recording.
    /// If it is recording then it will stop recording.
    /// </summary>
    public class ToggleRecordingRequest : BaseRequest
    {
        public int ChannelNumber { get; set; }
    }

    /// <summary>
    /// Returns only the channel; query recording status to learn the resulting state.
    /// </summary>
    public class ToggleRecordingResponse : BaseResponse
    {
        public int ChannelNumber { get; set; }
    }
}
