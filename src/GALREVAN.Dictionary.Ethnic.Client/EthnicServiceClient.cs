/*
 * Wraps the remote ethnic dictionary HTTP API. Each public method builds an absolute URL from the
 * service base URL resolved for the application, resets the default headers on the Client for that
 * application, sends one request, and deserializes the body with Newtonsoft.Json. Settings are
 * resolved on every call by looking up a configuration entry keyed by the application id, and the
 * injected default settings are used when that lookup yields null. BuildHttpClient must run before
 * each send, because it overwrites headers that apply to every request made through the same
 * Client instance.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.ServiceClient;
using GALREVAN.Dictionary.Ethnic.Client.Configs;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GALREVAN.Dictionary.Models;

namespace GALREVAN.Dictionary.Ethnic.Client
{
    public class EthnicServiceClient : BaseServiceClient, IEthnicServiceClient
    {
        /// <summary>
        /// Source of per-application settings, queried by application id each time a URL or the
        /// headers are built.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Default settings, returned by GetFAQSettings whenever the per-application lookup yields
        /// null.
        /// </summary>
        private readonly EthnicServiceSettings _settings;

        /// <summary>
        /// Relative resource path appended to the resolved ServiceBaseUrl; the item routes append
        /// /{id} to it.
        /// </summary>
        private string baseUrl = "/v1/ethnics";

        /// <summary>
        /// Constructor
        /// </summary>
        public EthnicServiceClient(IConfiguration configuration, EthnicServiceSettings settings) : base(settings) 
        {
            _configuration = configuration;
            _settings = settings;
        }

        /// <summary>
        /// Get Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <param name="sort"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public async Task<ResponsePagination<EthnicResponseModel>> GetEthnic(Guid applicationId, [FromQuery] int page = 1, [FromQuery]int size = 20, [FromQuery]string sort = "", [FromQuery] string filter = "{ }") 
        {
            // With ServiceBaseUrl S, this gives S/v1/ethnics.
            var url = this.BuildUrl(applicationId, this.baseUrl);

            // Values are inserted as given; with the defaults (page 1, size 20, empty sort, filter
            // { }) the suffix is ?page=1&size=20&filter={ }&sort=.
            url += $"?page={page}&size={size}&filter={filter}&sort={sort}";

            // The headers must be set before the send, since they are default headers that apply
            // to every request on the Client.
            this.BuildHttpClient(applicationId);
                
            var response = await this.Client.GetAsync(url);
            // The HTTP status code is not inspected; the outcome depends only on what the body
            // deserializes to.
            var result = JsonConvert.DeserializeObject<ResponsePagination<EthnicResponseModel>>(await response.Content.ReadAsStringAsync());

            // Null is returned both for an empty body, which deserializes to null, and for a
            // response without Data, so callers cannot tell these cases apart.
            if(result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Get Active Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        public async Task<ResponsePagination<EthnicResponseModel>> GetActiveEthnic(Guid applicationId)
        {
            var url = this.BuildUrl(applicationId, this.baseUrl);

            // Fixed sub-route with no paging or filter parameters, giving S/v1/ethnics/all-active.
            url += $"/all-active";

            this.BuildHttpClient(applicationId);

            var response = await this.Client.GetAsync(url);
            var result = JsonConvert.DeserializeObject<ResponsePagination<EthnicResponseModel>>(await response.Content.ReadAsStringAsync());

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Find Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<ResponseObject<EthnicResponseModel>> FindEthnic(Guid applicationId, Guid id)
        {
            // The id goes into the path, giving S/v1/ethnics/{id}.
            var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{id}");

            this.BuildHttpClient(applicationId);

            var response = await this.Client.GetAsync(url);
            var result =
                JsonConvert.DeserializeObject<ResponseObject<EthnicResponseModel>>(await response
                    .Content.ReadAsStringAsync());

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Create Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<ResponseObject<EthnicResponseModel>> CreateEthnic(Guid applicationId, EthnicRequestModel model)
        {
            var url = this.BuildUrl(applicationId, this.baseUrl);

            this.BuildHttpClient(applicationId);

            // The model is sent as a UTF-8 JSON body with the application/json media type.
            StringContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            var response = await this.Client.PostAsync(url, content);
            var result = JsonConvert.DeserializeObject<ResponseObject<EthnicResponseModel>>(await response.Content.ReadAsStringAsync());

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Update Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<ResponseObject<EthnicResponseModel>> UpdateEthnic(Guid applicationId, Guid id, EthnicRequestModel model)
        {
            var url = this.BuildUrl(applicationId, $"{this.baseUrl}/{id}");

            this.BuildHttpClient(applicationId);

            StringContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            // PUT to the item route for the given id.
            var response = await this.Client.PutAsync(url, content);
            var result = JsonConvert.DeserializeObject<ResponseObject<EthnicResponseModel>>(await response.Content.ReadAsStringAsync());

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Delete Many Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="deleteIds"></param>
        /// <returns></returns>
        public async Task<ResponsePagination<EthnicResponseModel>> DeleteManyEthnic(Guid applicationId, Guid[] deleteIds)
        {
            var url = this.BuildUrl(applicationId, this.baseUrl);

            this.BuildHttpClient(applicationId);

            // The id array is serialized as a JSON array body and posted to the collection route.
            StringContent content = new StringContent(JsonConvert.SerializeObject(deleteIds), Encoding.UTF8, "application/json");
            var response = await this.Client.PostAsync(url, content);
            var result = JsonConvert.DeserializeObject<ResponsePagination<EthnicResponseModel>>(await response.Content.ReadAsStringAsync());

            if (result == null || result.Data == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Build Http Client
        /// </summary>
        protected virtual void BuildHttpClient(Guid applicationId)
        {
            // Picks the settings for this application, so different applications can send
            // different credentials through the same Client.
            var setting = this.GetFAQSettings(applicationId);

            // Remove comes before Add because Add appends to any existing values; without it, a
            // second call would send two X-ApplicationId values.
            this.Client.DefaultRequestHeaders.Remove("X-ApplicationId");
            this.Client.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());

            // Cleared unconditionally so that a credential set for an earlier application is not
            // sent when the current one has none.
            this.Client.DefaultRequestHeaders.Remove("Authorization");


            // Precedence is APIKey, then BasicAuthKey, then PublicKey, and only the first
            // non-empty one is used. APIKey and BasicAuthKey go into Authorization unchanged. When
            // all three are empty, no Authorization header is sent.
            if (!string.IsNullOrEmpty(setting.APIKey))
            {
                this.Client.DefaultRequestHeaders.Add("Authorization", setting.APIKey);
            }
            else if (!string.IsNullOrEmpty(setting.BasicAuthKey))
            {
                this.Client.DefaultRequestHeaders.Add("Authorization", setting.BasicAuthKey);
            }
            else if (!string.IsNullOrEmpty(setting.PublicKey))
            {
                // The public key is sent twice: as X-PublicKey, using the same remove-then-add
                // step as X-ApplicationId, and as a Bearer token.
                this.Client.DefaultRequestHeaders.Remove("X-PublicKey");
                this.Client.DefaultRequestHeaders.Add("X-PublicKey", setting.PublicKey);
                this.Client.DefaultRequestHeaders.Add("Authorization", $"Bearer {setting.PublicKey}");
            }
        }

        /// <summary>
        /// Build Url
        /// </summary>
        protected virtual string BuildUrl(Guid applicationId, string url)
        {
            // Plain string concatenation, so a trailing slash on ServiceBaseUrl plus the leading
            // slash of /v1/ethnics produces a double slash.
            var setting = this.GetFAQSettings(applicationId);

            return $"{setting.ServiceBaseUrl}{url}";
        }

        /// <summary>
        /// Get Ethnic Settings
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        protected virtual EthnicServiceSettings GetFAQSettings(Guid applicationId)
        {
            // The lookup key is the Guid's default string form.
            var setting = _configuration.GetSetting<EthnicServiceSettings>(applicationId.ToString());

            // A null lookup result falls back to the settings injected through the constructor.
            return setting == null ? _settings : setting;
        }
    }
}
