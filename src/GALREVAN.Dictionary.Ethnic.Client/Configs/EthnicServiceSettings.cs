/*
 * Settings type for the ethnic service client; it adds nothing to its base class.
 */
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.Dictionary.Ethnic.Client.Configs
{
    public class EthnicServiceSettings: BaseServiceSettings
    {
    }
}
