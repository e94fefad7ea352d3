using QuasaNor.Api.Network;

namespace QuasaNor.Api.Requests.Core.General
{
    /// <summary>
    /// Check IsSuccessful, true only when ErrorMessage is empty, before using AuthenticationToken.
    /// </summary>
    public class AuthenticateResponse : ValidatingResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether authentication was required by the service.
        /// </summary>
        /// <value>
        /// <c>true</c> if authentication was required; otherwise, <c>false</c>.
        /// </value>
        public bool WasAuthenticationRequired { get; set; }

        /// <summary>
        /// Gets or sets the authentication token.
        /// </summary>
        public string AuthenticationToken { get; set; }
    }
}
