/*
 * Starts recording on the given channel number; the response returns the channel it applied to.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.RecordingDevice
{
    public class StartRecordingRequest : BaseRequest
    {
        public int ChannelNumber { get; set; }
    }

    public class StartRecordingResponse : BaseResponse
    {
        public int ChannelNumber { get; set; }
    }
}
