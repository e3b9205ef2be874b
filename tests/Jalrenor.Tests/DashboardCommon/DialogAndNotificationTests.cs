using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Layout;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>Job 4: the error dialog, popup notification and progress streams reach the view models bound to them.</summary>
public class DialogAndNotificationTests
{
    [Fact]
    public async Task ErrorDialog_ShowsTheMessages_AndOkClearsThem()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var dialog = host.Get<IErrorMessageDialogViewModelController>().ViewModel;

        host.Get<IErrorMessageDialogService>().ShowDialog(new ErrorMessageDialogArgs("Curve Update Error", "Timed out", true));

        Assert.Equal((true, "Curve Update Error", true), (dialog.ShowDialog, dialog.Header, dialog.ShowSendFeedback));
        Assert.Equal(["Timed out"], dialog.DialogMessages);
        dialog.DialogOkCommand.Execute();
        Assert.Equal((false, null, null), (dialog.ShowDialog, dialog.Header, dialog.DialogMessages));
    }

    [Fact]
    public async Task PopupAndProgress_ReachTheFooterAndProgressIndicator()
    {
        await using var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<LayoutModule>(), connect: false);
        var footer = host.Get<IFooterViewModelController>().ViewModel;
        var progress = host.Get<IToolBarMenuProgressViewModelController>().ViewModel;

        host.Get<IPopupNotificationService>().SendPopupNotification("All Price Curves updated to", "NON-TRADEABLE");
        host.Get<IProgressUpdateService>().UpdateProgress(new ProgressUpdateArgs(true, "Updating..."));

        Assert.Equal((true, "All Price Curves updated to", "NON-TRADEABLE"), (footer.ShowPopupNotification, footer.PopupMessageLine1, footer.PopupMessageLine2));
        Assert.Equal((true, "Updating..."), (progress.IsBusy, progress.ProgressText));
        // Idle is sampled every two seconds, so the indicator clears on the next tick.
        host.Get<IProgressUpdateService>().UpdateProgress(new ProgressUpdateArgs(false));
        await TempAppFolder.Until(() => !progress.IsBusy);
        Assert.Null(progress.ProgressText);
    }
}
