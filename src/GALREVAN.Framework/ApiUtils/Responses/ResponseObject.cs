namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// A response that holds one object
    /// </summary>
    public class ResponseObject<T>
    {
        /// <summary>
        /// The object
        /// </summary>
        public T Data { get; set; }
    }
}
