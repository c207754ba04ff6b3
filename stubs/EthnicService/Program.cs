// Stand-in for the GALREVAN Dictionary service's /v1/ethnics routes, which can't be had here:
// it keeps the entries in memory, one list per X-ApplicationId, and prints one line per request.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Json;
using GALREVAN.Dictionary.Models;
using GALREVAN.Framework.ApiUtils.Responses;

var app = WebApplication.Create(args);
var lists = new ConcurrentDictionary<string, List<EthnicResponseModel>>();

List<EthnicResponseModel> Entries(HttpRequest request)
{
    return lists.GetOrAdd(request.Headers["X-ApplicationId"].ToString(), _ => new List<EthnicResponseModel>());
}

object Value(EthnicResponseModel entry, string name)
{
    return typeof(EthnicResponseModel).GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance)?.GetValue(entry);
}

app.Use(async (context, next) =>
{
    var request = context.Request;
    Console.WriteLine($"{request.Method} {request.Path}{request.QueryString} X-ApplicationId={request.Headers["X-ApplicationId"]} Authorization={request.Headers.Authorization} X-PublicKey={request.Headers["X-PublicKey"]}");
    await next();
});

app.MapGet("/v1/ethnics", (HttpRequest request, int page, int size, string sort, string filter) =>
{
    IEnumerable<EthnicResponseModel> entries = Entries(request);
    foreach (var property in JsonDocument.Parse(filter).RootElement.EnumerateObject())
    {
        var text = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
        entries = entries.Where(e => $"{Value(e, property.Name)}".Contains(text, StringComparison.OrdinalIgnoreCase));
    }

    if (!string.IsNullOrEmpty(sort))
    {
        var name = sort.TrimStart('-');
        entries = sort.StartsWith('-') ? entries.OrderByDescending(e => Value(e, name)) : entries.OrderBy(e => Value(e, name));
    }

    return new ResponsePagination<EthnicResponseModel> { Data = entries.Skip((page - 1) * size).Take(size).ToList() };
});

app.MapGet("/v1/ethnics/all-active", (HttpRequest request) =>
    new ResponsePagination<EthnicResponseModel> { Data = Entries(request).FindAll(e => e.IsActive) });

app.MapGet("/v1/ethnics/{id:guid}", (HttpRequest request, Guid id) =>
{
    var entry = Entries(request).Find(e => e.Id == id);
    return entry == null ? Results.NotFound() : Results.Ok(new ResponseObject<EthnicResponseModel> { Data = entry });
});

// An object creates an entry; an array of ids, as DeleteManyEthnic posts it here, removes those entries.
app.MapPost("/v1/ethnics", (HttpRequest request, JsonElement body) =>
{
    var entries = Entries(request);
    if (body.ValueKind == JsonValueKind.Array)
    {
        var ids = body.Deserialize<Guid[]>();
        var removed = entries.FindAll(e => ids.Contains(e.Id));
        entries.RemoveAll(removed.Contains);
        return Results.Ok(new ResponsePagination<EthnicResponseModel> { Data = removed });
    }

    var model = body.Deserialize<EthnicRequestModel>(JsonSerializerOptions.Web);
    var entry = new EthnicResponseModel { Id = Guid.NewGuid(), Name = model.Name, IsActive = model.IsActive };
    entries.Add(entry);
    return Results.Ok(new ResponseObject<EthnicResponseModel> { Data = entry });
});

app.MapPut("/v1/ethnics/{id:guid}", (HttpRequest request, Guid id, EthnicRequestModel model) =>
{
    var entry = Entries(request).Find(e => e.Id == id);
    if (entry == null)
    {
        return Results.NotFound();
    }

    entry.Name = model.Name;
    entry.IsActive = model.IsActive;
    return Results.Ok(new ResponseObject<EthnicResponseModel> { Data = entry });
});

app.Run();
