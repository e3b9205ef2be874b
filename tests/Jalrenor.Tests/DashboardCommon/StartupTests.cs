/*
 * Checks single-instance start-up. With the mutex free, Initialize loads the settings before
 * calling the initialized callback. With another instance holding the mutex, only the duplicate
 * callback runs and the settings are never loaded. A third test reads the beta-user flag before
 * and after connecting.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>Single-instance start-up.</summary>
public class StartupTests
{
    [Fact]
    public async Task FreeMutex_LoadsSettingsThenCallsInitialized()
    {
        // The temp folder gives this test its own mutex name and settings path, so no other test
        // or running instance shares them.
        using var app = new TempAppFolder();
        await using var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var settings = host.Get<IDashboardSettingsService>();
        bool? loadedWhenInitialized = null;
        var duplicate = false;

        // The callback reads the loaded flag at the moment it is called, which shows the settings
        // were loaded before it ran.
        host.Get<IApplicationStartupService>().Initialize(
            () => loadedWhenInitialized = settings.DashboardSettingsLoaded.FirstAsync().Wait(),
            () => duplicate = true);

        Assert.True(loadedWhenInitialized);
        Assert.False(duplicate);
        // The new folder holds no settings file, so the snapshot is empty.
        Assert.Empty(settings.DashboardSettingsSnapshot());
    }

    [Fact]
    public async Task MutexHeldByAnotherInstance_CallsDuplicateInstanceOnly()
    {
        using var app = new TempAppFolder();
        // This instance takes the same mutex name first, as a running copy of the application
        // would.
        using var otherInstance = new MutexInstance(app);
        await using var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var initialized = false;
        var duplicate = false;

        host.Get<IApplicationStartupService>().Initialize(() => initialized = true, () => duplicate = true);

        Assert.True(duplicate);
        Assert.False(initialized);
        Assert.False(await host.Get<IDashboardSettingsService>().DashboardSettingsLoaded.FirstAsync());
    }

    [Fact]
    public async Task BetaUserFlag_IsReadBeforeTheUserArrives_AndStaysOffForAUserWithoutThePermission()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var isBetaUser = host.Get<IBetaUserService>().IsBetaUser;
        // The flag is read before any connection, and it starts as false.
        Assert.False(await isBetaUser.FirstAsync());

        await host.ConnectAsync();
        Assert.False(await isBetaUser.FirstAsync());
    }
}
