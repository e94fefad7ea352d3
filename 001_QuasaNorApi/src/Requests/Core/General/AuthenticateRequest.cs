/*
 * Username and password sent to the service to obtain an authentication token.
 */
namespace QuasaNor.Api.Requests.Core.General
{
    public class AuthenticateRequest : BaseRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
