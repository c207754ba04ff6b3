using System;

namespace GALREVAN.Dictionary.Models
{
    /// <summary>
    /// An ethnic entry of the Dictionary service
    /// </summary>
    public class EthnicResponseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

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
