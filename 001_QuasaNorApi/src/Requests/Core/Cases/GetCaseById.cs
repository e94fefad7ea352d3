/*
 * Request that looks up a single case by its ID; the response holds that case as a CaseDTO.
 */
using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    public class GetCaseByIdRequest : BaseRequest, IAuthenticationRequired
    {
        public string CaseId { get; set; }
    }

    public class GetCaseByIdResponse : BaseResponse
    {
        public CaseDTO Case { get; set; }
    }
}
