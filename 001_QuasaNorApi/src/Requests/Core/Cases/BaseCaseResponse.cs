/*
 * Validating response that also returns the ID of the affected case.
 */
namespace QuasaNor.Api.Requests.Core.Cases
{
    public class BaseCaseResponse : ValidatingResponse
    {
        public string CaseId { get; set; }
    }
}
