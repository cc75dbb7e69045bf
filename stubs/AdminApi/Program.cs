// Stand-in for the ad/admin web service (not ours): serves the ads of ads.json with their placeholder
// images and records click logs, in the shapes ImageService and ConvertImageToBase64 read.
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));
var app = builder.Build();
app.UseCors();

var dir = AppContext.BaseDirectory;
var ads = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "ads.json"))).RootElement.GetProperty("ads")
    .Deserialize<List<Ad>>(JsonSerializerOptions.Web);
var clicks = new ConcurrentQueue<ClickLog>();

IEnumerable<Ad> Matching(string entityType, bool isMobile) =>
    ads.Where(a => a.EntityType == entityType && a.IsMobile == isMobile);
object Answer(IEnumerable<Ad> data) =>
    new { success = true, message = "OK", data = data.ToList(), errors = (object)null, statusCode = 200 };

app.MapGet("/api/Public/random-image", (string entityType, bool isMobile) =>
    Answer(Matching(entityType, isMobile).OrderBy(_ => Random.Shared.Next()).Take(1)));
app.MapGet("/api/Public/images", (string entityType, bool isMobile, int count) =>
    Answer(Matching(entityType, isMobile).Take(count)));
app.MapPost("/api/clicklogs", (ClickLog log) =>
{
    clicks.Enqueue(log);
    app.Logger.LogInformation("Click log {Count}: entity={Entity} device={Device} id={Id}", clicks.Count, log.Entity, log.Device, log.Id);
    return Results.Created($"/api/clicklogs/{clicks.Count}", log);
});
app.MapGet("/images/{name}", (string name) =>
{
    var path = Path.Combine(dir, "images", Path.GetFileName(name));
    return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
});

app.Run();

record Ad(int Id, string EntityType, bool IsMobile, string Image, string Url);
record ClickLog(string Entity, string Device, int Id);
