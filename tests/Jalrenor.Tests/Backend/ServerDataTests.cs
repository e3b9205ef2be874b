/*
 * Checks that each server topic reaches the dashboard through ICurveControlService. Each topic's
 * first push, and its snapshot getter where one exists, must match the server's list by key and in
 * order. A later server edit must be followed by a fresh push. A second test shows that a
 * subscription requested before connecting is sent once the connection is up.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Tests.Support;
using JalrenorServer;
using static Jalrenor.Tests.Support.Wait;
using static Jalrenor.Tests.Backend.ServerEdits;

namespace Jalrenor.Tests.Backend;

public class ServerDataTests
{
    [Fact]
    public async Task EveryTopic_ArrivesThroughItsStreamAndSnapshot_AndAServerChangeFollows()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var c = host.Get<ICurveControlService>();
        var s = host.State;
        // These four topics are pushed only to connections that subscribed to them, so they are
        // requested before anything is awaited.
        c.SubscribeCurrencyCodes();
        c.SubscribeCurveGroups();
        c.SubscribeProductDefinitions();
        c.SubscribeCalendars();

        // Both the stream and the snapshot must name the host's admin user, which the seed's first
        // admin user takes.
        Assert.Equal(DashboardTestHost.AdminUser, (await First(c.CurrentUser)).UserName);
        Assert.Equal(DashboardTestHost.AdminUser, c.CurrentUserSnapshot.UserName);
        await Arrives(c.Users, s.Users, x => x.Id, c.GetUsersSnapshot);
        // CurveGroups, DailyOverrides and some others have no snapshot getter passed, so only
        // their stream is compared.
        await Arrives(c.CurveGroups, s.CurveGroups, x => x.Id);
        await Arrives(c.CurrencyCodes, s.CurrencyCodes, x => x.Code, c.GetCurrencyCodesSnapshot);
        await Arrives(c.ProductDefinitions, s.ProductDefinitions, x => x.Id, c.GetProductDefinitionsSnapshot);
        await Arrives(c.Calendars, s.Calendars, x => x.Id, c.GetCalendarsSnapshot);
        await Arrives(c.PriceCurveDefinitions, s.PriceCurveDefinitions, x => x.Id, c.GetPriceCurveDefinitionsSnapshot);
        await Arrives(c.ManualCurveDefinitions, s.ManualCurveDefinitions, x => x.Id, c.GetManualCurveDefinitionsSnapshot);
        await Arrives(c.DailyOverrides, s.DailyOverrides, x => x.Id);
        await Arrives(c.FlatPriceCurveDefinitions, s.FlatPriceCurveDefinitions, x => x.Id);
        await Arrives(c.FxCurveDefinitions, s.FxCurveDefinitions, x => x.Id, c.GetFxCurveDefinitionsSnapshot);
        await Arrives(c.FxCurveSettings, s.FxCurveSettings, x => x.FxCurveDefinitionId, c.GetFxCurveSettingsSnapshot);
        await Arrives(c.FxCurvePipsBuffers, s.FxCurvePipsBuffers, x => x.FxCurveId);
        await Arrives(c.PriceCurveSettings, s.PriceCurveSettings, x => x.PriceCurveDefinitionId, c.GetPriceCurveSettingsSnapshot);
        await Arrives(c.PublisherTenorPremiums, s.PublisherTenorPremiums, x => x.Id);
        await Arrives(c.PriceCurvePremiums, s.PriceCurvePremiums, x => x.PriceCurveId);
        await Arrives(c.ChatIceMaps, s.ChatIceMaps, x => x.Id);
        // Configuration is compared by value rather than by Id, so a changed value in any entry
        // fails the check.
        await Arrives(c.ConfigurationOnUpdate, s.Configuration, x => x.ConfigValue, c.GetConfigurationSnapshot);
        await Arrives(c.MonthEndRollStatusOnUpdate, s.MonthEndRollStatus, x => x.RollMonth, c.GetMonthEndRollStatusSnapshot);
        await Arrives(c.ServiceStatusNotifications, s.ServiceStatusNotifications, x => x.ServiceName);

        // The removal goes through ChangeOnServer rather than an admin write.
        await ChangeOnServer(host, nameof(ServerState.Calendars), state => state.Calendars.RemoveAt(0));

        // s is the server's live list and has already shrunk, so this waits for the push that
        // carries the new count.
        await First(c.Calendars, calendars => calendars.Count == s.Calendars.Count);
        Assert.Equal(s.Calendars.Select(x => x.Id), c.GetCalendarsSnapshot().Select(x => x.Id));
    }

    [Fact]
    public async Task ASubscriptionMadeBeforeConnecting_IsSentOnceConnected()
    {
        // Nothing is connected yet, so the subscription below can only be queued.
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var curves = host.Get<ICurveControlService>();
        curves.SubscribeCurveGroups();

        host.Get<IInitializeConnectionsService>().InitializeConnections();

        Assert.Equal(host.State.CurveGroups.Count, (await First(curves.CurveGroups)).Count);
    }

    /// <summary>
    /// Compares key sequences in order: seeded [3,1] against pushed [1,3] fails.
    /// </summary>
    private static async Task Arrives<T, TKey>(IObservable<List<T>> stream, List<T> onServer, Func<T, TKey> key, Func<IEnumerable<T>>? snapshot = null)
    {
        var expected = onServer.Select(key).ToList();
        // Guards against an empty seed list, which would let an empty push pass.
        Assert.NotEmpty(expected);
        // Only the stream's first push is compared, so the topic must already be complete when it
        // first arrives.
        Assert.Equal(expected, (await First(stream)).Select(key));
        if (snapshot != null)
        {
            Assert.Equal(expected, snapshot().Select(key));
        }
    }
}
