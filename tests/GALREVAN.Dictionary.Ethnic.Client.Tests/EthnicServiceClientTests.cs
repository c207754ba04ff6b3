/*
 * Tests run the registered Ethnic client against the stub service, which the StandIn fixture
 * starts once and every test in the class shares. xUnit makes a new class instance per test, so
 * each test gets its own application id and, in the stub, its own list of entries. Register builds
 * an in-memory configuration pointing at the stub with a default APIKey. Client resolves the
 * client from it, and Create fills entries in order. The theory at the end reads the request lines
 * the stub prints to see which Authorization header the client chose.
 */
using GALREVAN.Dictionary.Ethinic.Client;
using GALREVAN.Dictionary.Ethnic.Client.Configs;
using GALREVAN.Dictionary.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.Dictionary.Ethnic.Client.Tests
{
    public class EthnicServiceClientTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;
        private readonly Guid applicationId = Guid.NewGuid();

        public EthnicServiceClientTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        private IServiceProvider Register(Dictionary<string, string> settings = null)
        {
            // The base url and default key are written after the caller's settings, so they win
            // over the same keys. The theory uses keys under the application id section, so they
            // are not affected.
            settings ??= new Dictionary<string, string>();
            settings["EthnicServiceSettings:ServiceBaseUrl"] = this.standIn.BaseUrl;
            settings["EthnicServiceSettings:APIKey"] = "default-key";
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
            return services.RegisterEthnicClientComponents(configuration).BuildServiceProvider();
        }

        private IEthnicServiceClient Client(Dictionary<string, string> settings = null)
        {
            return this.Register(settings).GetRequiredService<IEthnicServiceClient>();
        }

        private async Task<List<EthnicResponseModel>> Create(IEthnicServiceClient client, params string[] names)
        {
            var created = new List<EthnicResponseModel>();
            foreach (var name in names)
            {
                // Only "Gamma" is created inactive; GetActiveEthnicLeavesOutInactive relies on
                // this.
                created.Add((await client.CreateEthnic(this.applicationId, new EthnicRequestModel { Name = name, IsActive = name != "Gamma" })).Data);
            }

            return created;
        }

        private static string[] Names(IEnumerable<EthnicResponseModel> entries)
        {
            return entries.Select(e => e.Name).ToArray();
        }

        [Fact]
        public void RegisterBindsSettingsAndScopesClient()
        {
            var provider = this.Register();
            Assert.Equal(this.standIn.BaseUrl, provider.GetRequiredService<EthnicServiceSettings>().ServiceBaseUrl);
            using var scope = provider.CreateScope();
            Assert.IsType<EthnicServiceClient>(scope.ServiceProvider.GetRequiredService<IEthnicServiceClient>());
            // The root provider and the scope each give their own instance, which rules out a
            // singleton registration.
            Assert.NotSame(provider.GetRequiredService<IEthnicServiceClient>(), scope.ServiceProvider.GetRequiredService<IEthnicServiceClient>());
        }

        [Fact]
        public async Task GetEthnicPagesSortsAndFilters()
        {
            var client = this.Client();
            await this.Create(client, "Alpha", "Beta", "Delta", "Zeta");

            // "TA" matches Beta, Delta and Zeta regardless of case, but not Alpha. Descending,
            // that is Zeta, Delta, Beta, so page 1 of size 2 holds Zeta and Delta and page 2 holds
            // Beta.
            Assert.Equal(["Zeta", "Delta"], Names((await client.GetEthnic(this.applicationId, 1, 2, "-Name", "{\"Name\":\"TA\"}")).Data));
            Assert.Equal(["Beta"], Names((await client.GetEthnic(this.applicationId, 2, 2, "-Name", "{\"Name\":\"TA\"}")).Data));
            // A filter that matches nothing still gives a list, empty rather than null, with
            // GetEthnic's default paging and sort.
            Assert.Empty((await client.GetEthnic(this.applicationId, filter: "{\"Name\":\"Omega\"}")).Data);
        }

        [Fact]
        public async Task GetActiveEthnicLeavesOutInactive()
        {
            var client = this.Client();
            await this.Create(client, "Alpha", "Gamma", "Beta");

            // Entries come back in creation order, with the inactive Gamma dropped.
            Assert.Equal(["Alpha", "Beta"], Names((await client.GetActiveEthnic(this.applicationId)).Data));
        }

        [Fact]
        public async Task CreateAndFindEthnic()
        {
            var client = this.Client();
            var created = await this.Create(client, "Alpha", "Beta");

            Assert.NotEqual(Guid.Empty, created[0].Id);
            Assert.NotEqual(created[0].Id, created[1].Id);
            Assert.Equal("Beta", (await client.FindEthnic(this.applicationId, created[1].Id)).Data.Name);
            // The stub answers 404 for an unknown id, and the client turns that into a null
            // response.
            Assert.Null(await client.FindEthnic(this.applicationId, Guid.NewGuid()));
        }

        [Fact]
        public async Task UpdateEthnicChangesEntry()
        {
            var client = this.Client();
            var id = (await this.Create(client, "Alpha"))[0].Id;
            var model = new EthnicRequestModel { Name = "Omega", IsActive = false };

            Assert.Equal("Omega", (await client.UpdateEthnic(this.applicationId, id, model)).Data.Name);
            Assert.False((await client.FindEthnic(this.applicationId, id)).Data.IsActive);
            Assert.Null(await client.UpdateEthnic(this.applicationId, Guid.NewGuid(), model));
        }

        [Fact]
        public async Task DeleteManyEthnicReturnsRemoved()
        {
            var client = this.Client();
            var created = await this.Create(client, "Alpha", "Beta", "Delta");

            // Removed entries come back in stored order, and only the one not listed remains.
            Assert.Equal(["Alpha", "Delta"], Names((await client.DeleteManyEthnic(this.applicationId, [created[0].Id, created[2].Id])).Data));
            Assert.Equal(["Beta"], Names((await client.GetEthnic(this.applicationId)).Data));
        }

        [Theory]
        [InlineData("app-key", "Basic app", "public", "app-key X-PublicKey=")]
        [InlineData(null, "Basic app", "public", "Basic app X-PublicKey=")]
        [InlineData(null, null, "public", "Bearer public X-PublicKey=public")]
        public async Task ApplicationSettingsWinAndPickAuthorization(string apiKey, string basicAuthKey, string publicKey, string expected)
        {
            // GetSetting binds the section "{key}:{type name}", so settings under the application
            // id take precedence over the top-level default-key. A null value here means the key
            // is unset for that case.
            var section = $"{this.applicationId}:EthnicServiceSettings:";
            var settings = new Dictionary<string, string>
            {
                [section + "APIKey"] = apiKey,
                [section + "BasicAuthKey"] = basicAuthKey,
                [section + "PublicKey"] = publicKey,
                [section + "ServiceBaseUrl"] = this.standIn.BaseUrl,
            };

            await this.Client(settings).GetActiveEthnic(this.applicationId);

            // The stub prints the Authorization and X-PublicKey headers last on its line, so
            // EndsWith checks both. The public key is sent only when it becomes the Bearer token.
            var line = $"X-ApplicationId={this.applicationId} Authorization={expected}";
            // Output lines arrive asynchronously and Lines is shared by all tests, so this polls
            // for up to five seconds. The per-test application id keeps the match unique.
            Assert.True(SpinWait.SpinUntil(() => this.standIn.Lines.Any(l => l.EndsWith(line)), 5000), line);
        }
    }
}
