/*
 * Sends one error through the error dialog service and checks that the controller's view model
 * shows its header, message and feedback flag. It then checks that the OK command hides the dialog
 * and sets the header and messages back to null.
 */
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>The error dialog stream reaches the view model bound to it.</summary>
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
}
