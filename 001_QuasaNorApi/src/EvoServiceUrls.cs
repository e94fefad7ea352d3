namespace QuasaNor.Api
{
    /// <summary>
    /// Routes for the Evo service, kept apart from CoreServiceUrls.
    /// </summary>
    public class EvoServiceUrls
    {
        /// <summary>
        /// URL for retrieving <see cref="KeyPressedRequest"/>
        /// </summary>
        public const string KeyPress = "/evo/keypress";
    }
}
