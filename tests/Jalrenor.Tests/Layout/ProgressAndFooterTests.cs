/*
 * Checks that the progress indicator and the footer follow the progress and popup services. Busy
 * updates and popups show at once. Idle updates wait for a sample tick, and only the last one is
 * shown, unless a busy update arrives before the tick.
 */
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Layout;

public class ProgressAndFooterTests
{
    [Fact]
    public async Task BusyIndicatorAndFooterPopup_FollowTheProgressAndPopupStreams()
    {
        await using var host = await LayoutHost.StartAsync();
        var progress = host.Get<IToolBarMenuProgressViewModelController>().ViewModel;
        var footer = host.Get<IFooterViewModelController>().ViewModel;

        host.Get<IProgressUpdateService>().UpdateProgress(new ProgressUpdateArgs(true, "Loading curves..."));
        host.Get<IPopupNotificationService>().SendPopupNotification("Curve saved", "Brent");

        Assert.True(progress.IsBusy);
        Assert.Equal("Loading curves...", progress.ProgressText);
        Assert.True(footer.ShowPopupNotification);
        Assert.Equal(("Curve saved", "Brent"), (footer.PopupMessageLine1, footer.PopupMessageLine2));
    }

    [Fact]
    public async Task IdleUpdates_WaitForTheSampleTick_AndShowTheLastOne()
    {
        await using var host = await LayoutHost.StartAsync();
        var progress = host.Get<IToolBarMenuProgressViewModelController>().ViewModel;
        var updates = host.Get<IProgressUpdateService>();

        updates.UpdateProgress(new ProgressUpdateArgs(true, "Saving..."));
        updates.UpdateProgress(new ProgressUpdateArgs(false, "Saved"));
        updates.UpdateProgress(new ProgressUpdateArgs(false, "Done"));
        // The busy update showed at once; the two idle updates are still waiting for the tick.
        Assert.True(progress.IsBusy);

        await Until(() => !progress.IsBusy);
        // After the tick, only the last idle update's text is shown.
        Assert.Equal("Done", progress.ProgressText);

        // An idle update that a busy one follows before the tick is stale: the busy state stays.
        updates.UpdateProgress(new ProgressUpdateArgs(false, "Idle"));
        updates.UpdateProgress(new ProgressUpdateArgs(true, "Loading..."));
        // The 2.5-second wait lets a tick pass; after it, the later busy update's state and text
        // must still be shown.
        await Task.Delay(TimeSpan.FromSeconds(2.5));
        Assert.Equal((true, "Loading..."), (progress.IsBusy, progress.ProgressText));
    }
}
