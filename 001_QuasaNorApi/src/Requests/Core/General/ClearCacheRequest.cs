/*
 * Empty request asking the service to clear its cache; it sends only the client version.
 */
namespace QuasaNor.Api.Requests.Core.General
{
    public class ClearCacheRequest : BaseRequest
    {
    }
}
