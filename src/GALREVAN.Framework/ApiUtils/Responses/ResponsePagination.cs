using System.Collections.Generic;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// A response that holds a list of objects
    /// </summary>
    public class ResponsePagination<T>
    {
        /// <summary>
        /// The objects
        /// </summary>
        public List<T> Data { get; set; }
    }
}
