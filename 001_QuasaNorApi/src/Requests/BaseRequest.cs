/*
 * Base type for request objects, carrying the caller's client version string.
 */
namespace QuasaNor.Api.Requests
{
    public class BaseRequest
    {
        public string ClientVersion { get; set; }
    }
}
