/*
 * Empty request for the live streaming status; it does not implement IAuthenticationRequired.
 */
using QuasaNor.Api.Domain;
namespace QuasaNor.Api.Requests.Core.General
{
    public class GetLiveStreamingStatusRequest : BaseRequest
    {
    }
}
