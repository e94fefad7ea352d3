/*
 * Asks whether a given module type is activated; the response echoes the module type alongside its
 * activation flag.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Licensing
{
    public class GetModuleStatusRequest : BaseRequest
    {
        public ModuleTypeDTO ModuleType { get; set; }
    }

    public class GetModuleStatusResponse : BaseResponse
    {
        public ModuleTypeDTO ModuleType { get; set; }

        public bool IsActivated { get; set; }
    }
}
