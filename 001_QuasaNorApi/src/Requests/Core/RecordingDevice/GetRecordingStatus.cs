/*
 * Asks whether one recording channel is currently recording; the response pairs that flag with the
 * channel number.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.RecordingDevice
{
    public class GetRecordingStatusRequest : BaseRequest
    {
        public int ChannelNumber { get; set; }
    }

    public class GetRecordingStatusResponse : BaseResponse
    {
        public bool IsRecording { get; set; }

        public int ChannelNumber { get; set; }
    }
}
