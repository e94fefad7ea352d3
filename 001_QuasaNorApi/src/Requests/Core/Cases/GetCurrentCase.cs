/*
 * Parameterless request whose response carries the current case as a CaseDTO.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class GetCurrentCaseRequest : BaseRequest, IAuthenticationRequired
    {
    }

    public class GetCurrentCaseResponse : BaseResponse
    {
        public CaseDTO CurrentCase { get; set; }
    }
}
