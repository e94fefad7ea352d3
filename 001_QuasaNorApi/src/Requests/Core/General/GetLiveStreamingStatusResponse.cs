using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.General
{
    /// <summary>
    /// The two flags are independent: a module can be activated while streaming stays disabled.
    /// </summary>
    public class GetLiveStreamingStatusResponse : BaseResponse
    {
        /// <summary>
        /// Whether the module is activated in the service's configuration.
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// Whether streaming is enabled at the system level. If not then no devices, even if active, will allow preview.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
