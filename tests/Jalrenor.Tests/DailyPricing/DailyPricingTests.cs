/*
 * Tests of the seeded daily grid's basic shape and its two sends: the manual curve with EFP
 * narratives, and the margins as a tenor premium. Each test opens the grid with Start, edits rows
 * or runs commands on a band header, then polls host.State for what reached the server and the
 * grid for what came back. Add Rows is checked for where its rows go and which row it selects.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.DailyPricing.DailyPricingGrid;

namespace Jalrenor.Tests.DailyPricing;

public class DailyPricingTests
{
    [Fact]
    public async Task GridIsBuiltByDayAndWeek_WithTheManualCurveAndLivePrices()
    {
        var (host, vm) = await Start();
        await using var _ = host;

        Assert.Equal(("Dated Brent Daily", true), (vm.CurveName, vm.IsPublisherEditor));
        // The main curve and its margin child curve each get a live price band, in that order.
        Assert.Equal(["Dated Brent Daily", "Dated Brent Daily Margin"],
            vm.BandHeaders.Where(b => b.LivePriceBandHeader != null).Select(b => b.LivePriceBandHeader.Header));
        Assert.NotNull(ManualCurve(vm).ManualOverridesBand);

        var monday = Day(vm, 14);
        // Day rows sit under a weekly row named W plus the date of the week's Monday.
        Assert.Equal("W20261214", monday.ParentTenorIdentifier);
        Assert.Equal(RowTenorType.WeeklyTenor, vm.DailyPriceRows.Single(r => r.TenorIdentifier == "W20261214").RowTenorType);
        Assert.Equal(74.2m, monday.ManualPriceCell.MidPrice);
        // The live mids are the main curve and then the margin curve; on day 16 the main curve
        // reads 74.1, that is 74.0 plus two business days at 0.05.
        Assert.Equal([74.2, 0.3], monday.LivePrices.Select(p => p.MidPrice));
        Assert.Equal([74.1, 0.32], Day(vm, 16).LivePrices.Select(p => p.MidPrice));
        // Day 19, five days after the Monday, is a Saturday.
        Assert.False(Day(vm, 19).IsBusinessDay);
        Assert.True(vm.AddRowsCommand.CanExecute() && vm.SetEfpParentCommand.CanExecute());
    }

    [Fact]
    public async Task ManualMidAndEfpNarrative_AreSentAsTheDailyCurve_AndComeBackAsLivePrices()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var header = ManualCurve(vm);
        var row = Day(vm, 15);

        // 15 Dec carries a seeded EFP narrative but no mid; every business day up to 50 days ahead needs a mid.
        row.ManualPriceCell.MidPrice = 75.0m;
        // Giving the row a mid makes its EFP month editable.
        Assert.True(row.ManualPriceCell.HasManualChange && row.EfpNarrative.CanEditEfpMonth);
        // The other business days still have no mid, so the header keeps its error.
        Assert.True(header.HasErrors);
        var unpriced = vm.DailyPriceRows.Where(r => r.IsBusinessDay && r.ManualPriceCell.MidPrice == null).ToList();
        unpriced.ForEach(r => r.ManualPriceCell.MidPrice = 76.0m);
        row.EfpNarrative.EfpValue = null;
        // A narrative with a month but no value carries this error.
        Assert.Equal("Missing EFP Value", row.EfpNarrative.ValueError);
        Assert.False(header.CanUpdateCurve);
        row.EfpNarrative.EfpMonthItem = row.EfpNarrative.EfpMonthItems.Single(m => m.Tenor == new MonthlyTenor(new DateTime(2027, 3, 1)));
        row.EfpNarrative.EfpValue = 0.2m;
        // With every mid set and the narrative complete, the curve can be sent.
        Assert.True(header.CanUpdateCurve);

        header.UpdateCurveCommand.Execute();

        await Until(() => host.State.DailyOverrides.Single(d => d.Id == 1292).Overrides.Count > 1);
        var sent = host.State.DailyOverrides.Single(d => d.Id == 1292);
        // Every filled day plus day 14's seeded mid and day 15's new one.
        Assert.Equal(unpriced.Count + 2, sent.Overrides.Count);
        Assert.Equal([(14, 74.2), (15, 75.0), (16, 76.0)], sent.Overrides.Take(3).Select(p => (p.Tenor.Date.Day, p.Value!.Value)));
        // The narratives line up with the overrides; only day 15's is set, with March 2027 as its
        // month value and 0.2.
        Assert.Equal([null, (15, 202703, 0.2), null],
            sent.EfpNarratives!.Take(3).Select(n => n == null ? ((int, int, double)?)null : (n.Tenor.Date.Day, n.EfpMonth.GetTenorValue(), n.EfpValue!.Value)));
        await Until(() => Day(vm, 15).LivePrices[0].MidPrice == 75.0 && Day(vm, 15).EfpNarrative.EfpValue == 0.2m);
    }

    [Fact]
    public async Task EditedMargins_ArePublishedAsTheDailyTenorPremium()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var header = TenorPremiums(vm);
        var row = Day(vm, 15);

        row.TenorPremium.BidMargin.Margin.EditValue = 0.1m;
        row.TenorPremium.AskMargin.Margin.EditValue = 0.2m;
        // A single edited day is enough to update.
        Assert.True(header.CanUpdatePremiums);

        header.UpdatePremiumsCommand.Execute();

        await Until(() => host.State.PublisherTenorPremiums.Any(p => p.PriceCurveId == 1292));
        var sent = host.State.PublisherTenorPremiums.Single(p => p.PriceCurveId == 1292);
        // Sent as the test host's publisher, 1.
        Assert.Equal(1, sent.PublisherId);
        var premium = sent.TenorPremiums.Single(t => t.Tenor.Key == new DailyTenor(new DateTime(2026, 12, 15)).Key);
        Assert.Equal((0.1, 0.2), (premium.BidMargin, premium.AskMargin));
        // The premium's new id rebuilds the grid with the sent margins as the server's; its bands are switched on last.
        await Until(() => Day(vm, 15).TenorPremium.BidMargin.Margin.ServerValue == 0.1m && ManualCurve(vm).EfpBand.SubscribeUpdates);
        // Once the grid is rebuilt from the server, the sent margins no longer count as changes.
        Assert.False(TenorPremiums(vm).HasChanges);
    }

    [Fact]
    public async Task AddRows_ExtendsTheGridPastTheLastBusinessDay_AndSelectsTheLastNewRow()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Taken before Add Rows, so the check below can show every new day comes after it.
        var lastBusinessDay = vm.DailyPriceRows.Last(r => r.IsBusinessDay).DailyTenor.Date;

        vm.AddRowsCommand.Execute();

        var added = vm.DailyPriceRows.Where(r => r.IsExtended && r.RowTenorType == RowTenorType.DailyTenor).ToList();
        Assert.NotEmpty(added);
        Assert.All(added, r => Assert.True(r.DailyTenor.Date > lastBusinessDay && r.IsNewRow));
        Assert.Equal(added[^1].DailyTenor, vm.SelectedRow.DailyTenor);
        // The selected row's weekly parent is expanded, so the new selection is visible.
        Assert.Contains(vm.SelectedRow.ParentTenorIdentifier, vm.NodeExpansionKeys);
    }
}
