/*
 * Opens the release-notes pane from the info toolbar service and closes it with the view model's
 * command. The test checks that the view model's flag and the service's open-state stream stay in
 * step. No server connection is needed.
 */
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.ToolBar;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Services;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.ToolBar;

public class ReleaseNotesTests
{
    [Fact]
    public async Task ShowInfo_OpensTheShippedInfoPage_AndCloseShutsIt()
    {
        await using var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<ToolBarModule>(), connect: false);
        var info = host.Get<IReleaseNotesViewModelController>().ViewModel;
        var infoToolBar = host.Get<IInfoToolBarService>();
        var open = false;
        // Records every value the open-state stream emits, so the test can check the service's
        // side as well as the view model's.
        using var _ = infoToolBar.InfoOpenState.Subscribe(o => open = o);

        infoToolBar.SetShowInfo();

        Assert.True(info.ShowInfo && open);
        Assert.Equal(host.Get<IReleaseNotesUriProvider>().InfoHomeUri, info.DisplayUri);
        // The shipped page must be InfoHome.html.
        Assert.EndsWith("InfoHome.html", info.DisplayUri.OriginalString);
        info.CloseInfoCommand.Execute();
        Assert.False(info.ShowInfo || open);
    }
}
