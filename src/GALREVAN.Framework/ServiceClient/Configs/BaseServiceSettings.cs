namespace GALREVAN.Framework.ServiceClient.Configs
{
    /// <summary>
    /// Settings of a service that a service client calls
    /// </summary>
    public class BaseServiceSettings
    {
        /// <summary>
        /// Base url of the service, put before every path
        /// </summary>
        public string ServiceBaseUrl { get; set; }

        /// <summary>
        /// Authorization header value, first choice
        /// </summary>
        public string APIKey { get; set; }

        /// <summary>
        /// Authorization header value when there is no APIKey
        /// </summary>
        public string BasicAuthKey { get; set; }

        /// <summary>
        /// Public key, sent as Bearer token when there is no other key
        /// </summary>
        public string PublicKey { get; set; }
    }
}
