namespace GALREVAN.Dictionary.Models
{
    /// <summary>
    /// An ethnic entry to create or update
    /// </summary>
    public class EthnicRequestModel
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Is Active
        /// </summary>
        public bool IsActive { get; set; }
    }
}
