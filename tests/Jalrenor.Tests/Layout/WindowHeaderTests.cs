/*
 * Checks the window header's view model in a started layout host: its environment name, version
 * and shared system-status view model. It also checks that the closing command disposes the
 * container, which shows up through the toolbar update service.
 */
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Layout;

public class WindowHeaderTests
{
    [Fact]
    public async Task Header_ShowsEnvironmentVersionAndStatus_AndClosingTheWindowDisposesTheContainer()
    {
        await using var host = await LayoutHost.StartAsync();
        var header = host.Get<IToolBarHeaderViewModelController>().ViewModel;
        var toolBarUpdates = host.Get<IToolBarUpdateService>();

        Assert.Equal("TEST", header.EnvironmentName);
        Assert.Equal("Development Build", header.Version);
        Assert.Same(host.Get<IJalrenorSystemStatusViewModelController>().ViewModel, header.JalrenorSystemStatus);

        // Disposal may finish after the command returns, hence the polling below.
        header.WindowClosingCommand.Execute();

        // A disposed toolbar update service hands out no streams.
        await Until(() => toolBarUpdates.OnShowMarketsToolBar is null);
    }
}
