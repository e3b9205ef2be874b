using System.Reactive.Linq;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Mail;
using Jalrenor.Serialization;
using Jalrenor.ServiceContracts;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Newtonsoft.Json.Serialization;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.Support;

/// <summary>
/// The backend stand-in on a free local port and a container registered as App does (its types, then the
/// modules), with immediate schedulers in place of the UI ones and the server and the program on the tests' date.
/// </summary>
public sealed class DashboardTestHost : IAsyncDisposable
{
    public const string AdminUser = "admin";

    /// <summary>
    /// The date the seed and the tests are written for, Sunday 13 December 2026: the program's date providers and the
    /// server read it in place of the system clock.
    /// </summary>
    public static readonly TimeProvider Clock = new FixedTimeProvider(new DateTimeOffset(2026, 12, 13, 12, 0, 0, TimeSpan.Zero));

    /// <summary>
    /// The automatic reconnect's delays for a test that restarts the server: SignalR raises Reconnecting and Reconnected
    /// each on the thread pool, so the first retry waits a second for Reconnecting to be handled before it can succeed,
    /// and five retries leave the restarted server time to start.
    /// </summary>
    public static List<int> RetriesUntilRestarted => [1, 1, 1, 1, 1];

    private bool _serverRunning = true;

    private DashboardTestHost(StartedServer server, ServiceProvider services)
    {
        Server = server;
        Services = services;
    }

    public StartedServer Server { get; private set; }
    public ServiceProvider Services { get; }
    public ServerState State => Server.State;

    public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>
    /// Starts the server and the container; with <paramref name="connect"/> the hub connections are started
    /// and the current user has arrived before this returns.
    /// </summary>
    /// <param name="reconnectDelaysSeconds">The automatic reconnect's delays (default 0 and 1 second).</param>
    public static async Task<DashboardTestHost> StartAsync(Action<IServiceCollection>? registerModules = null, string userName = AdminUser, bool connect = true,
                                                           List<int>? reconnectDelaysSeconds = null)
    {
        var server = JalrenorServerHost.Start(clock: Clock);
        var address = server.Address.TrimEnd('/');
        var configuration = new JalrenorConfiguration
        {
            EnvironmentName = "TEST",
            AdminApiBaseUrl = address + "/",
            AdminApiHubUrl = address + "/hubs/adminapi",
            CurvePublisherHubUrl = address + "/hubs/curvepublisher",
            ReconnectDelaysSeconds = reconnectDelaysSeconds ?? [0, 1],
            UserName = userName
        };

        var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection();
        services.AddSingleton<ILoggerFactory, DashboardLoggerFactory>();
        services.AddSingleton<IConfigProvider>(new TestConfigProvider(configuration));
        services.AddSingleton<IContractResolver, CustomContractResolver>();
        services.RegisterModule<MailModule>();
        services.RegisterModule<CommonModule>();
        registerModules?.Invoke(services);
        services.Replace(ServiceDescriptor.Singleton<ISchedulerProvider, ImmediateSchedulerProvider>());
        services.Replace(ServiceDescriptor.Singleton<IDispatcherExecutionService, ImmediateDispatcherExecutionService>());
        services.Replace(ServiceDescriptor.Singleton(Clock));

        var host = new DashboardTestHost(server, services.BuildServiceProvider());
        if (connect)
        {
            await host.ConnectAsync();
        }
        return host;
    }

    /// <summary>
    /// Starts the hub connections, as App does once the Shell is shown, and waits until the current user has arrived.
    /// </summary>
    public async Task ConnectAsync()
    {
        Get<IInitializeConnectionsService>().InitializeConnections();
        await Get<ICurveControlService>().CurrentUser.FirstAsync().Timeout(Wait.Timeout);
    }

    /// <summary>Stops the server: the client's connections drop and new ones are refused.</summary>
    public async Task StopServerAsync()
    {
        _serverRunning = false;
        await StopAsync(Server);
    }

    /// <summary>
    /// Stops at once, aborting the open connections: a graceful stop would still answer a quick reconnect over a
    /// kept-alive HTTP connection, and waits for open connections to close.
    /// </summary>
    private static async Task StopAsync(StartedServer server)
    {
        await server.App.StopAsync(new CancellationToken(canceled: true));
        await server.DisposeAsync();
    }

    /// <summary>Starts a fresh server (seed state) on the same port after <see cref="StopServerAsync"/>.</summary>
    public void RestartServer()
    {
        Server = JalrenorServerHost.Start(Server.Address, Clock);
        _serverRunning = true;
    }

    public async ValueTask DisposeAsync()
    {
        await Services.DisposeAsync();
        if (_serverRunning)
        {
            await StopAsync(Server);
        }
    }
}
