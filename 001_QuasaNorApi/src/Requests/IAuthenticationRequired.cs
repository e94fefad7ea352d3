namespace QuasaNor.Api.Requests
{
    /// <summary>
    /// Marks a request that the recorder answers only with the token from /authenticate.
    /// </summary>
    public interface IAuthenticationRequired
    {
    }
}
