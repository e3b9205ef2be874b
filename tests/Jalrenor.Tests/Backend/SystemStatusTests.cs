/*
 * Checks how the system status view model builds its summary text, status rows, actions and
 * validation actions. Its inputs are the server's service status notifications and the validation
 * of manual curves. Changes made while connected go through ChangeOnServer, which edits state
 * under the lock and then broadcasts the topic. The second test seeds notifications before
 * connecting, so they arrive in the first snapshot.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Tests.Support;
using JalrenorServer;
using static Jalrenor.Tests.Support.Wait;
using static Jalrenor.Tests.Backend.ServerEdits;

namespace Jalrenor.Tests.Backend;

public class SystemStatusTests
{
    [Fact]
    public async Task StatusNotificationsAndManualCurveValidation_MakeTheStatusTextAndDetails()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var status = host.Get<IJalrenorSystemStatusViewModelController>().ViewModel;
        // The text is set after the status, from the status and the validation actions.
        await Until(() => status.SummaryStatus != JalrenorSystemStatus.NotSet && status.SummaryStatusText?.EndsWith(": NotSet") == false);
        // With the seeded server state, the summary is OK.
        Assert.Equal("JALRENOR System Status : OK", status.SummaryStatusText);

        // The notifications are replaced by two rows: PriceFeed Unavailable and ChatScraper
        // ActionRequired with one message. Together they should give an error summary that has
        // actions.
        await ChangeOnServer(host, nameof(ServerState.ServiceStatusNotifications), state => state.ServiceStatusNotifications =
        [
            new() { SubSystem = SubSystem.PriceFeed, SubSystemStatus = SubSystemStatus.Unavailable, ServiceName = "PriceFeed" },
            new() { SubSystem = SubSystem.ChatScraper, SubSystemStatus = SubSystemStatus.ActionRequired, ServiceName = "ChatScraper", StatusMessages = ["Restart the chat scraper"] }
        ]);
        await Until(() => status.SummaryStatusText?.Contains("Error") == true);

        Assert.Equal("JALRENOR System Status : Error(s) with Actions Required", status.SummaryStatusText);
        // The PriceFeed row has no StatusMessages, so the expected message is built from its
        // service name and status.
        Assert.Equal(["PriceFeed Unavailable"], status.PriceFeedDsxStatus.StatusMessages);
        // The chat scraper's status message surfaces as a required action.
        Assert.Equal(["Restart the chat scraper"], status.StatusActions);
        // The GUI row stays Ok, although no notification for it was sent.
        Assert.Equal(JalrenorSystemStatus.Ok, status.JalrenorGuiSystemStatus.Status);

        // Stripping the overrides from the manual curves makes Brent Manual fail its validation.
        await EmptyManualCurvesOnServer(host);
        await Until(() => status.HasValidationActions);

        Assert.Equal(["Brent Manual requires 1 or more overrides"], status.ValidationActions);
    }

    [Fact]
    public async Task PriceFeedErrorWithoutAChatScraperRow_MakesTheSummaryError()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        // The notifications are set before ConnectAsync, so no broadcast is needed.
        host.State.ServiceStatusNotifications =
        [
            new() { SubSystem = SubSystem.JalrenorGui, SubSystemStatus = SubSystemStatus.Ok, ServiceName = "JalrenorGui" },
            new() { SubSystem = SubSystem.PriceFeed, SubSystemStatus = SubSystemStatus.Unavailable, ServiceName = "PriceFeed" }
        ];
        var status = host.Get<IJalrenorSystemStatusViewModelController>().ViewModel;
        await host.ConnectAsync();

        // The summary is set after the rows.
        await Until(() => status.SummaryStatus != JalrenorSystemStatus.NotSet);
        // A JalrenorGui row that is Ok plus a PriceFeed row that is Unavailable, with no
        // ChatScraper row, gives Error.
        Assert.Equal(JalrenorSystemStatus.Error, status.SummaryStatus);
    }
}
