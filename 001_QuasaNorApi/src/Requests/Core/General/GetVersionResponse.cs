/*
 * Version reply carrying a ServiceInfo, from which endpoint URLs can be built.
 */
using QuasaNor.Api.Network;

namespace QuasaNor.Api.Requests.Core.General
{
    public class GetVersionResponse : BaseResponse
    {
        public ServiceInfo ServiceInfo { get; set; }
    }
}
