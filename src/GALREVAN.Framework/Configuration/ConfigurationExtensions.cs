using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.Configuration
{
    /// <summary>
    /// Configuration Extensions
    /// </summary>
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Binds the section {key}:{name of T}, the settings of one key such as an application id; null when absent
        /// </summary>
        public static T GetSetting<T>(this IConfiguration configuration, string key)
        {
            // For T = EthnicServiceSettings and an application id as key, this binds
            // "{id}:EthnicServiceSettings:APIKey" and its sibling keys.
            return configuration.GetSection($"{key}:{typeof(T).Name}").Get<T>();
        }
    }
}
