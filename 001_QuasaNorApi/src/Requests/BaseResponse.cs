/*
 * Base type for response objects, carrying the service's version string.
 */
namespace QuasaNor.Api.Requests
{
    public class BaseResponse
    {
        public string ServiceVersion { get; set; }
    }
}
