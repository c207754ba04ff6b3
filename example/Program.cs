// Example host: registers the Ethnic client from appsettings.json and runs each job once.
using GALREVAN.Dictionary.Ethinic.Client;
using GALREVAN.Dictionary.Ethnic.Client;
using GALREVAN.Dictionary.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
// Builds the service provider from the registrations that RegisterEthnicClientComponents adds and
// resolves the client straight from the root provider, with no scope created.
var client = services.RegisterEthnicClientComponents(configuration).BuildServiceProvider().GetRequiredService<IEthnicServiceClient>();
// A new id on each run; the stub service keeps a separate list per X-ApplicationId, so against it
// each run starts with no entries.
var applicationId = Guid.NewGuid();

void Print(string job, IEnumerable<EthnicResponseModel> entries)
{
    Console.WriteLine($"{job}: {string.Join(", ", entries.Select(e => $"{e.Name} ({(e.IsActive ? "active" : "inactive")})"))}");
}

var created = new List<EthnicResponseModel>();
foreach (var name in new[] { "Kinh", "Tay", "Thai", "Muong", "Khmer" })
{
    created.Add((await client.CreateEthnic(applicationId, new EthnicRequestModel { Name = name, IsActive = true })).Data);
}

Print("Created", created);
// created[2] is "Thai"; it keeps its name and becomes inactive.
Print("Updated", [(await client.UpdateEthnic(applicationId, created[2].Id, new EthnicRequestModel { Name = "Thai", IsActive = false })).Data]);
// Against the stub, "h" matches Kinh, Thai and Khmer regardless of case; sorted by name descending
// that is Thai, Kinh, Khmer, and page 1 of size 2 gives Thai, Kinh.
Print("Page 1 (size 2) of names with 'h', by name descending", (await client.GetEthnic(applicationId, 1, 2, "-Name", "{\"Name\":\"h\"}")).Data);
// Against the stub this leaves out Thai, which was made inactive above.
Print("Active", (await client.GetActiveEthnic(applicationId)).Data);
Print("Found", [(await client.FindEthnic(applicationId, created[0].Id)).Data]);
Print("Deleted", (await client.DeleteManyEthnic(applicationId, [created[0].Id, created[1].Id])).Data);
// The whole response is compared to null, because FindEthnic gives null rather than a response for
// an id that is not there.
Console.WriteLine($"Find a deleted entry: {(await client.FindEthnic(applicationId, created[0].Id) == null ? "not found" : "found")}");
