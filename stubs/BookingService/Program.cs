// Stand-in for the remote booking service (REST, JWT) that the program syncs with: it keeps its state
// in memory, answers 401 without "Authorization: Bearer ...", and logs one line per call with the state
// it leaves. Start: dotnet run --project stubs/BookingService --urls http://127.0.0.1:5080
using LoginPage.DTOs.Models;

var builder = WebApplication.CreateBuilder(args);
// Answers keep the DTOs' own property names; bodies are read case-insensitively.
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
builder.Logging.ClearProviders();
var app = builder.Build();

var gate = new object();
var bookings = new List<TransportDTO>();
var handedOut = new HashSet<TransportDTO>();
var periods = new List<PeriodoOccupato>();
var fleet = new List<VehicleDTO>();

string State() => $"bookings {bookings.Count} ({bookings.Count - handedOut.Count} new), periods {periods.Count}, vehicles {fleet.Count}";

app.Use(async (context, next) =>
{
    string auth = context.Request.Headers.Authorization;
    // Any text after "Bearer " passes, because this stub never checks the token, unlike a JWT
    // service, which verifies the token's signature.
    if (auth == null || !auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
    else
        await next();
    lock (gate)
        Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}; {State()}");
});

var api = app.MapGroup("/api/v1");

api.MapGet("/Distanza", (string origin, string destination) =>
{
    var from = Towns.Find(origin);
    var to = Towns.Find(destination);
    if (from == null || to == null)
        return Results.NotFound($"Unknown town in '{(from == null ? origin : destination)}'");
    int metres = (int)Math.Round(Towns.RoadMetres(from.Value, to.Value));
    int seconds = (int)Math.Round(metres / (Towns.AverageKmh / 3.6));
    return Results.Json(new
    {
        distance = new { text = $"{metres / 1000.0:0.#} km", value = metres },
        duration = new { text = $"{seconds / 3600} h {seconds % 3600 / 60} min", value = seconds },
    });
});

api.MapGet("/NuovePrenotazioni", () =>
{
    lock (gate)
    {
        var fresh = bookings.Where(b => !handedOut.Contains(b)).ToList();
        handedOut.UnionWith(fresh);
        return Results.Json(fresh);
    }
});

api.MapGet("/NuovePrenotazioni/DaScaricare", () =>
{
    lock (gate)
        return Results.Json(bookings.Where(b => !handedOut.Contains(b)).ToList());
});

api.MapPost("/NuovePrenotazioni", (List<TransportDTO> sent) =>
{
    lock (gate)
        bookings.AddRange(sent);
    return Results.Ok();
});

api.MapPost("/PeriodiOccupati", (List<PeriodoOccupato> sent) =>
{
    lock (gate)
    {
        periods.Clear();
        periods.AddRange(sent);
    }
    return Results.Ok();
});

api.MapPost("/PeriodiOccupati/new", (PeriodoOccupato sent) =>
{
    lock (gate)
    {
        periods.RemoveAll(p => p.Id == sent.Id);
        periods.Add(sent);
    }
    return Results.Ok();
});

api.MapDelete("/PeriodiOccupati/{id:int}", (int id) =>
{
    lock (gate)
        return periods.RemoveAll(p => p.Id == id) > 0 ? Results.Ok() : Results.NotFound();
});

api.MapPost("/Veicoli", (List<VehicleDTO> sent) =>
{
    lock (gate)
    {
        fleet.Clear();
        fleet.AddRange(sent);
    }
    return Results.Ok();
});

api.MapGet("/Veicoli", () =>
{
    lock (gate)
        return Results.Json(fleet.ToList());
});

app.Run();

static class Towns
{
    public const double AverageKmh = 70;
    // Road routes run longer than the great circle between two towns.
    const double RoadFactor = 1.25;

    static readonly Dictionary<string, (double Lat, double Lon)> Table = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Milano"] = (45.4642, 9.1900),
        ["Torino"] = (45.0703, 7.6869),
        ["Genova"] = (44.4056, 8.9463),
        ["Verona"] = (45.4384, 10.9916),
        ["Venezia"] = (45.4408, 12.3155),
        ["Bologna"] = (44.4949, 11.3426),
        ["Firenze"] = (43.7696, 11.2558),
        ["Roma"] = (41.9028, 12.4964),
        ["Napoli"] = (40.8518, 14.2681),
        ["Bari"] = (41.1171, 16.8719),
    };

    // The town is the last word of the address that the table knows, e.g. "Via Roma 1, Milano" is Milano.
    public static (double Lat, double Lon)? Find(string address)
    {
        var words = (address ?? "").Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var word in words.Reverse())
            if (Table.TryGetValue(word, out var town))
                return town;
        return null;
    }

    public static double RoadMetres((double Lat, double Lon) a, (double Lat, double Lon) b)
    {
        double rad = Math.PI / 180;
        double dLat = (b.Lat - a.Lat) * rad, dLon = (b.Lon - a.Lon) * rad;
        double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a.Lat * rad) * Math.Cos(b.Lat * rad) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 2 * 6371000 * Math.Asin(Math.Sqrt(h)) * RoadFactor;
    }
}
