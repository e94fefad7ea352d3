using QuasaNor.Api.Domain;

namespace QuasaNor.Api.Requests.Core.Cases
{
    /// <summary>
    /// Has no fields beyond ClientVersion; the request names no case.
    /// </summary>
    public class CloseCaseRequest : BaseRequest, IAuthenticationRequired
    {
    }

    public class CloseCaseResponse : ValidatingResponse
    {
        /// <summary>
        /// Whether or not the case specified was actually closed. Usually this
        /// value will only be <c>false</c> if the case was already closed prior
        /// to the request.
        /// </summary>
        public bool WasCaseClosed { get; set; }
    }
}
