/*
 * Reply for a rejected token: a numeric token status and a message, built through the Create
 * factory.
 */
namespace QuasaNor.Api.Requests
{
    public class UnauthorizedResponse
    {
        public int TokenStatus { get; set; }

        public string ErrorMessage { get; set; }

        public static UnauthorizedResponse Create(int tokenStatus, string errorMessage)
        {
            return new UnauthorizedResponse { TokenStatus = tokenStatus, ErrorMessage = errorMessage };
        }
    }
}
