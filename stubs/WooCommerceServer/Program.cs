// Stand-in for the shop's server (WordPress with the shop and bookings plugins), which cannot run
// here. It serves the two listings the library calls from shop.json beside it, only to a request whose
// basic authentication matches --user and --password, and applies the listings' filters to the file.
// Start: dotnet run --project stubs/WooCommerceServer -- --urls http://127.0.0.1:5080 --user U --password P
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var authorization = "Basic " + Convert.ToBase64String(
    Encoding.UTF8.GetBytes($"{app.Configuration["user"]}:{app.Configuration["password"]}"));
var shop = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shop.json")))!;

app.MapGet("/wp-json/wc/v3/orders", (HttpRequest request) => List(request, shop["orders"]!.AsArray()));
app.MapGet("/wp-json/wc-bookings/v1/bookings", (HttpRequest request) => List(request, shop["bookings"]!.AsArray()));
app.Run();

IResult List(HttpRequest request, JsonArray items)
{
    if (request.Headers.Authorization != authorization)
        return Results.Json(new
        {
            code = "woocommerce_rest_cannot_view",
            message = "Sorry, you cannot list resources.",
            data = new { status = 401 }
        }, statusCode: 401);

    var query = request.Query;
    var page = int.TryParse(query["page"], out var p) ? p : 1;
    var perPage = int.TryParse(query["per_page"], out var n) ? n : 10;
    var include = Ids("include");
    var exclude = Ids("exclude");

    var selected = items.Where(item =>
            (include == null || include.Contains((int)item!["id"]!))
            && (exclude == null || !exclude.Contains((int)item!["id"]!))
            && InRange(Date(item!["date_created"]), "after", "before")
            && InRange(Date(item!["date_modified"]), "modified_after", "modified_before"))
        .Skip((page - 1) * perPage).Take(perPage);
    return Results.Text(new JsonArray(selected.Select(item => item!.DeepClone()).ToArray()).ToJsonString(),
        "application/json");

    int[]? Ids(string name) => query.ContainsKey(name)
        ? query[name].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()
        : null;

    bool InRange(DateTime? date, string after, string before) =>
        (!query.ContainsKey(after) || date > DateTime.Parse(query[after]!, CultureInfo.InvariantCulture))
        && (!query.ContainsKey(before) || date < DateTime.Parse(query[before]!, CultureInfo.InvariantCulture));
}

// Orders carry ISO strings, bookings Unix seconds, and a booking's unset date is false.
static DateTime? Date(JsonNode? node) => node?.GetValueKind() switch
{
    JsonValueKind.String => DateTime.Parse((string)node!, CultureInfo.InvariantCulture),
    JsonValueKind.Number => DateTimeOffset.FromUnixTimeSeconds((long)node!).UtcDateTime,
    _ => null
};
