using Jalrenor.Gui.Dashboard.CurveMaintenance;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

/// <summary>
/// The editors' curve lists are WPF collection views, which need a WPF dispatcher (Windows only); so the editor
/// tests drive the services the editor controllers call, as CurveMaintenanceModule registers them.
/// </summary>
internal static class CurveMaintenanceTests
{
    /// <summary>App registers later modules that call AddPropertyInjectedServices; the tests do it after this module.</summary>
    public static Task<DashboardTestHost> Start() =>
        DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<CurveMaintenanceModule>();
            s.AddPropertyInjectedServices();
        });
}
