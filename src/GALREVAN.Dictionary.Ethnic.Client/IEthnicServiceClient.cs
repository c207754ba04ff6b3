using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.ApiUtils.Responses;
using System;
using System.Threading.Tasks;
using GALREVAN.Dictionary.Models;

namespace GALREVAN.Dictionary.Ethnic.Client
{
    /// <summary>
    /// Calls to the Ethnic dictionary service. Every method takes the application id, which selects
    /// that application's settings and is sent as the X-ApplicationId header. Implementations
    /// return null instead of a response whose Data is null, so callers must check for null before
    /// reading Data. Delete returns a paged response type, matching the list calls.
    /// </summary>
    public interface IEthnicServiceClient
    {
        /// <summary>
        /// Get Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <param name="sort"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        Task<ResponsePagination<EthnicResponseModel>> GetEthnic(Guid applicationId, [FromQuery] int page = 1, [FromQuery] int size = 20,
            [FromQuery] string sort = "", [FromQuery] string filter = "{ }");

        /// <summary>
        /// Get Active Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns></returns>
        Task<ResponsePagination<EthnicResponseModel>> GetActiveEthnic(Guid applicationId);

        /// <summary>
        /// Find Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<ResponseObject<EthnicResponseModel>> FindEthnic(Guid applicationId, Guid id);

        /// <summary>
        /// Create Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<ResponseObject<EthnicResponseModel>> CreateEthnic(Guid applicationId, [FromBody] EthnicRequestModel model);

        /// <summary>
        /// Update Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        Task<ResponseObject<EthnicResponseModel>> UpdateEthnic(Guid applicationId, Guid id, [FromBody] EthnicRequestModel model);

        /// <summary>
        /// Delete Many Ethnic
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="deleteIds"></param>
        /// <returns></returns>
        Task<ResponsePagination<EthnicResponseModel>> DeleteManyEthnic(Guid applicationId, [FromBody] Guid[] deleteIds);
    }
}
