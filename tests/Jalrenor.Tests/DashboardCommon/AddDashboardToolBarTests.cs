/*
 * Drives the add-dashboard button through a DashboardToolBarViewModel attached to the toolbar
 * service, with the settings service as the store it writes to and a temp folder for the settings
 * file. The button stays disabled until settings load. A click adds the lowest free page named
 * Price Dashboard, publishes it on DashboardAdded and saves it to the file. The button is disabled
 * when all ten pages exist or when navigation is turned off.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>The add-dashboard toolbar button.</summary>
public class AddDashboardToolBarTests
{
    /// <summary>
    /// connect: false leaves the host unconnected. The toolbar view model is created here and
    /// attached before any settings are loaded, which lets the first test see the disabled state.
    /// </summary>
    private static async Task<(DashboardTestHost, IDashboardSettingsService, DashboardToolBarViewModel)> Start(TempAppFolder app)
    {
        var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var toolBar = new DashboardToolBarViewModel();
        host.Get<IDashboardToolBarService>().Attach(toolBar);
        return (host, host.Get<IDashboardSettingsService>(), toolBar);
    }

    [Fact]
    public async Task Click_AddsPageOne_OnceSettingsHaveLoaded()
    {
        using var app = new TempAppFolder();
        var (host, store, toolBar) = await Start(app);
        await using var _ = host;
        Assert.False(toolBar.AddDashboardCommand.CanExecute());

        store.LoadSettings();
        Assert.True(toolBar.AddDashboardCommand.CanExecute());
        toolBar.AddDashboardCommand.Execute();

        var added = await store.DashboardAdded.FirstAsync();
        Assert.Equal((1, "Price Dashboard"), (added!.PageNumber, added.Name));
        Assert.Equal(1, Assert.Single(host.Get<IDashboardSettingsFileService>().LoadDashboardSettings().DashboardSettings).PageNumber);
        host.Get<INavigationMenuEnabledService>().SetNavigationEnabled(false);
        Assert.False(toolBar.ToolBarEnabled);
    }

    [Fact]
    public async Task Click_FillsTheLowestFreePage_ThenDisablesWhenAllTenAreUsed()
    {
        using var app = new TempAppFolder();
        var (host, store, toolBar) = await Start(app);
        await using var _ = host;
        store.LoadSettings();
        foreach (var page in new[] { 1, 2, 4, 5, 6, 7, 8, 9, 10 })
        {
            store.AddDashboard(page, "Price Dashboard");
        }

        // Pages 1, 2 and 4 to 10 are taken, so the click fills page 3 and leaves no page free.
        toolBar.AddDashboardCommand.Execute();

        Assert.Equal(3, (await store.DashboardAdded.FirstAsync())!.PageNumber);
        Assert.False(toolBar.AddDashboardCommand.CanExecute());
    }
}
