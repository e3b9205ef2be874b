// Stand-in for the backend server: builds and starts the host (hubs, admin routes, state seeded from seed.json).
// Tests start it in-process with Start() on port 0 and stop it with StopAsync/DisposeAsync on the returned App.
using Jalrenor.Serialization;

namespace JalrenorServer;

public static class JalrenorServerHost
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    /// <summary>
    /// Starts the server on <paramref name="url"/> ("http://127.0.0.1:0" picks a free port) with the state read as
    /// <see cref="Build"/> reads it (seed.json beside the assembly unless configuration names another); the month-end
    /// roll reads today from <paramref name="clock"/> (default: the system clock).
    /// </summary>
    public static StartedServer Start(string url = "http://127.0.0.1:0", TimeProvider clock = null)
    {
        var app = Build([], url, clock);
        app.StartAsync().GetAwaiter().GetResult();
        return new StartedServer(app, app.Urls.First(), app.Services.GetRequiredService<ServerState>());
    }

    /// <summary>
    /// Builds the app. Command-line/configuration keys: urls (default 127.0.0.1:5080), Seed (seed file path),
    /// AdminUserName (the user name of the seed's first admin user).
    /// </summary>
    public static WebApplication Build(string[] args, string url = null, TimeProvider clock = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);

        var seed = builder.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        var state = ServerState.Load(seed, builder.Configuration["AdminUserName"]);
        builder.Services.AddSingleton(state);
        builder.Services.AddSingleton(clock ?? TimeProvider.System);
        // Made now: it keeps the prices at the start as the previous close.
        builder.Services.AddSingleton(new CurvePricer(state));
        builder.Services.AddSingleton<Broadcaster>();
        builder.Services.AddSingleton<AdminWrites>();
        builder.Services.AddSignalR().AddNewtonsoftJsonProtocol(o => o.PayloadSerializerSettings = JsonSettingsFactory.Create());

        var app = builder.Build();
        app.UseWebSockets();
        app.UseMiddleware<UserAccessMiddleware>();
        app.MapHub<AdminApiHub>("/hubs/adminapi");
        app.MapHub<CurvePublisherHub>("/hubs/curvepublisher");
        AdminRoutes.Map(app);
        return app;
    }
}
