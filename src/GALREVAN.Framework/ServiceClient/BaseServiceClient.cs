using System.Net.Http;
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Framework.ServiceClient
{
    /// <summary>
    /// Base of the clients that call a service over HTTP
    /// </summary>
    public abstract class BaseServiceClient
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected BaseServiceClient(BaseServiceSettings settings)
        {
            // Every instance opens its own HttpClient, so each scope that resolves a service
            // client holds a separate one.
            this.Client = new HttpClient();
        }

        /// <summary>
        /// The HTTP client of this service client
        /// </summary>
        protected HttpClient Client { get; }
    }
}
