namespace QuasaNor.Api.Network
{
    /// <summary>
    /// An endpoint provided by a service.
    /// </summary>
    public class ServiceEndpoint
    {
        /// <summary>
        /// GetEndpointUrl uses ServiceInfo.IPAddress, not this one, when it builds a URL.
        /// </summary>
        public string IPAddress { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the name of the service.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; } 

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; set; }

        /// <summary>
        /// Whether the service endpoint supports HTTPS.
        /// </summary>
        public bool SupportsHttps { get; set; }
    }
}
