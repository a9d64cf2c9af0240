// Stand-in for the app's server (written for this project): HTTPS on localhost, users seeded from a
// file, everything else kept in memory; the machines file is read anew on each request.
// Start: dotnet GateServer.dll --urls https://localhost:PORT --cert cert.pem --key key.pem [--users F] [--machines F]
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
string Beside(string file) => Path.Combine(AppContext.BaseDirectory, file);
var machinesFile = config["machines"] ?? Beside("machines.json");
if (config["cert"] is string certFile)
{
    var certificate = X509Certificate2.CreateFromPemFile(certFile, config["key"]);
    builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));
}
var app = builder.Build();

var users = new ConcurrentDictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
foreach (var user in JsonNode.Parse(File.ReadAllText(config["users"] ?? Beside("users.json")))!.AsArray())
    users[(string)user!["Email"]!] = user.AsObject();
var codes = new ConcurrentQueue<JsonObject>();
var markers = new ConcurrentDictionary<string, JsonNode>();

static async Task<JsonObject?> Body(HttpRequest request)
{
    try { return JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync()) as JsonObject; }
    catch (System.Text.Json.JsonException) { return null; }
}

app.MapGet("/rest/Totem/GetData", () => Results.Text(File.ReadAllText(machinesFile), "application/json"));

app.MapPost("/api/QRCode/SendQRCode", async (HttpRequest request) =>
{
    var body = await Body(request);
    var name = (string?)body?["username"] ?? "";
    if (!users.TryGetValue(name, out var user))
        return Answer(false, "Unknown user");
    if ((string?)user["Password"] != (string?)body!["password"])
        return Answer(false, "Wrong password");
    codes.Enqueue(new JsonObject { ["username"] = name, ["QRCode"] = (string?)body["QRCode"] });
    return Answer(true, null);
});

static IResult Answer(bool valid, string? error) =>
    Results.Text((error == null ? new JsonObject { ["Valid"] = valid } : new JsonObject { ["Valid"] = valid, ["Error"] = error }).ToJsonString(), "application/json");
app.MapGet("/api/QRCode/SendQRCode", () => Results.Text(new JsonArray(codes.Select(c => (JsonNode)c.DeepClone()).ToArray()).ToJsonString(), "application/json"));

app.MapPost("/api/User/Login", async (HttpRequest request) =>
{
    var body = await Body(request);
    var email = (string?)body?["Email"] ?? "";
    return users.TryGetValue(email, out var user) && (string?)user["Password"] == (string?)body!["Password"]
        ? Results.Text(user.ToJsonString(), "application/json")
        : Results.Unauthorized();
});

app.MapPost("/api/User/SignIn", async (HttpRequest request) =>
{
    var user = (await Body(request))?["User"] as JsonObject;
    var email = (string?)user?["Email"];
    if (user == null || string.IsNullOrEmpty(email)) return Results.BadRequest();
    user = (JsonObject)user.DeepClone();
    user["Status"] = "p";
    return users.TryAdd(email, user) ? Results.Text(user.ToJsonString(), "application/json") : Results.Conflict();
});

app.MapPost("/api/User/PasswordReminder", async (HttpRequest request) =>
{
    var email = (string?)(await Body(request))?["Email"] ?? "";
    return users.ContainsKey(email) ? Results.Ok() : Results.NotFound();
});

app.MapPost("/api/Marker", async (HttpRequest request) =>
{
    var marker = await Body(request);
    if (marker?["marker_id"] is not JsonNode id) return Results.BadRequest();
    markers[(string)id!] = marker;
    return Results.Ok();
});
app.MapGet("/api/Marker/{id}", (string id) => markers.TryGetValue(id, out var m) ? Results.Text(m.ToJsonString(), "application/json") : Results.NotFound());

app.Run();
