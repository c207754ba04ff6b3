/*
 * Registers the ethnic client by binding the EthnicServiceSettings configuration section once,
 * sharing that instance, and adding the client per scope.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Dictionary.Ethnic.Client;
using GALREVAN.Dictionary.Ethnic.Client.Configs;

namespace GALREVAN.Dictionary.Ethinic.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterEthnicClientComponents(this IServiceCollection services,
            IConfiguration configuration)
        {
            var ethnicServiceSettings = configuration.GetSection("EthnicServiceSettings").Get<EthnicServiceSettings>();
            // A single instance for the application's lifetime, which every client receives as its
            // default settings.
            services.AddSingleton(typeof(EthnicServiceSettings), ethnicServiceSettings);

            // Scoped, so each scope gets its own client while all of them share the settings
            // singleton.
            services.AddScoped<IEthnicServiceClient, EthnicServiceClient>();

            return services;
        }
    }
}
