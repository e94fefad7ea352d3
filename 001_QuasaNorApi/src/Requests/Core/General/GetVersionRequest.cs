/*
 * Empty request asking the service for its version and endpoint information.
 */
namespace QuasaNor.Api.Requests.Core.General
{
    public class GetVersionRequest : BaseRequest
    {
    }
}
