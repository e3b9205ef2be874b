/*
 * Starts a test host with the toolbar and layout modules registered, signed in as the admin user
 * unless another user name is passed.
 */
using Jalrenor.Gui.Dashboard.Layout;
using Jalrenor.Gui.Dashboard.ToolBar;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.Layout;

/// <summary>The layout and toolbar modules registered as App registers them.</summary>
internal static class LayoutHost
{
    public static Task<DashboardTestHost> StartAsync(string userName = DashboardTestHost.AdminUser) =>
        DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<ToolBarModule>();
            s.RegisterModule<LayoutModule>();
        }, userName);
}
