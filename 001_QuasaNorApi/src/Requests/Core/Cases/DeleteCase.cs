/*
 * Request naming a case to delete, and a validating response saying whether it was deleted.
 */
namespace QuasaNor.Api.Requests.Core.Cases
{
    public class DeleteCaseRequest : BaseRequest, IAuthenticationRequired
    {
        public string CaseId { get; set; }
    }

    public class DeleteCaseResponse : ValidatingResponse
    {
        public bool WasCaseDeleted { get; set; }
    }
}
