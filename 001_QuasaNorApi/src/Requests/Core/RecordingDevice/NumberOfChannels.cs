/*
 * Empty request whose response reports how many recording channels the device has.
 */
namespace QuasaNor.Api.Requests.Core.RecordingDevice
{
    public class NumberOfChannelsRequest : BaseRequest
    {
    }

    public class NumberOfChannelsResponse : BaseResponse
    {
        public int NumberOfChannels { get; set; }
    }
}
