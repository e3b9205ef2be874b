/*
 * Tests of the tenor premium band on the daily grid: gaps in margins, undo, a spun margin sent
 * after a pause, parent and child margin links, Clear Premiums, and pasting prices. All but the
 * last test open the grid with Start; the clipboard test builds its own unconnected host and
 * resolves the parser directly. Margins are read as bid and ask pairs through the Margins helper,
 * where null means no value and 0.00 a zero margin. Band flags are checked straight after each
 * edit, while anything the server sends back is awaited with Until.
 */
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.DailyPricing.DailyPricingGrid;

namespace Jalrenor.Tests.DailyPricing;

public class DailyPricingPremiumsTests
{
    /// <summary>
    /// Reads each side's current Value, so an edit shows here before it is sent.
    /// </summary>
    private static (decimal? Bid, decimal? Ask) Margins(DailyPriceRowViewModel row) =>
        (row.TenorPremium.BidMargin.Margin.Value, row.TenorPremium.AskMargin.Margin.Value);

    [Fact]
    public async Task GapsInThePremiums_BlockTheUpdate_AndUndoRestoresTheServerMargins()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var header = TenorPremiums(vm);
        // The added extended business days start without margins, unlike the server's days, which
        // read 0.00.
        vm.AddRowsCommand.Execute();
        var added = vm.DailyPriceRows.Where(r => r.IsExtended && r.IsBusinessDay).ToList();

        // The last added day gets a margin (its other side 0.00); the added days before it have none.
        added[^1].TenorPremium.BidMargin.Margin.EditValue = 0.1m;
        // Editing one side of an empty margin fills the other side with 0.00.
        Assert.Equal((0.1m, 0.00m), Margins(added[^1]));
        // The added days before the last one are left without margins, which counts as a gap, so
        // the header cannot update.
        Assert.True(header.HasChanges && header.HasErrors);
        Assert.False(header.CanUpdatePremiums);
        // Setting the ask on every added day also gives each its 0.00 bid, closing the gaps.
        added.ForEach(r => r.TenorPremium.AskMargin.Margin.EditValue = 0.2m);
        Assert.False(header.HasErrors);
        // An edit on a server day alongside the added days lets both update and undo run.
        Day(vm, 15).TenorPremium.BidMargin.Margin.EditValue = 0.3m;
        Assert.True(header.CanUpdatePremiums && header.CanUndoChanges);

        header.UndoCommand.Execute();

        // Day 15 goes back to its server pair of 0.00 and 0.00, and the added days go back to
        // empty.
        Assert.Equal((0.00m, 0.00m), Margins(Day(vm, 15)));
        Assert.All(added, r => Assert.Equal((null, null), Margins(r)));
        Assert.False(header.HasChanges || header.HasErrors || header.CanUpdatePremiums || header.CanUndoChanges);
        // Undo leaves the header following edits, so the same gap raises an error again.
        added[^1].TenorPremium.BidMargin.Margin.EditValue = 0.1m;
        Assert.True(header.HasErrors);
    }

    [Fact]
    public async Task SpunMargin_IsSentAfterThePause_UnlessAManualPriceIsPending()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Spun margins are sent only while every mandatory day has a mid and none is pending.
        var manual = ManualCurve(vm);
        // Filling the missing mids and sending the curve leaves no manual price pending; the Until
        // then waits for 76.0 to come back from the server with the change flag cleared.
        vm.DailyPriceRows.Where(r => r.IsBusinessDay && r.ManualPriceCell.MidPrice == null).ToList().ForEach(r => r.ManualPriceCell.MidPrice = 76.0m);
        manual.UpdateCurveCommand.Execute();
        await Until(() => Day(vm, 16).ManualPriceCell is { MidPrice: 76.0m, HasManualChange: false }
                          && ManualCurve(vm).EfpBand.SubscribeUpdates);

        var pending = Day(vm, 16).ManualPriceCell;
        var row = Day(vm, 15);
        var premium = row.TenorPremium;
        // Day 16 now holds an unsent manual price.
        pending.MidPrice = 77.0m;
        premium.BidMargin.Margin.EditValue = 0.1m;
        // The spin update asks for the margin to be sent after the pause, which the pending price
        // on day 16 holds back.
        premium.Model().RaiseMarginSpinUpdate();
        // Nothing can be seen when the send is held back, so this waits well past the 250 ms pause.
        await Task.Delay(1000);
        // The server state is read under its Sync lock.
        lock (host.State.Sync)
        {
            // Nothing was sent for curve 1292 while day 16 was pending.
            Assert.DoesNotContain(host.State.PublisherTenorPremiums, p => p.PriceCurveId == 1292);
        }

        // Back at the server's 76.0, day 16 no longer counts as pending, so the next spin is sent.
        pending.MidPrice = 76.0m;
        premium.BidMargin.Margin.EditValue = 0.15m;
        premium.Model().RaiseMarginSpinUpdate();

        // The premium coming back refreshes the grid, which drops the request still waiting for its reply, so the
        // "Tenor Premium Updated" popup shows only when the reply comes first.
        await Until(() => Day(vm, 15).TenorPremium.BidMargin.Margin.ServerValue == 0.15m);
        var sent = host.State.PublisherTenorPremiums.Single(p => p.PriceCurveId == 1292);
        // Only the second spin's 0.15 reaches the server, with 0.0 for the ask that was filled
        // when the bid was edited.
        Assert.Equal((0.15, 0.0), sent.TenorPremiums.Where(t => t.Tenor.Key == row.DailyTenor.Key).Select(t => (t.BidMargin, t.AskMargin)).Single());
    }

    [Fact]
    public async Task MarginChildren_FollowTheirParent_UntilTheLinksAreCleared()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Day 17 is never linked and shows that rows outside the group keep their own margins.
        var (parent, child, later) = (Day(vm, 15), Day(vm, 16), Day(vm, 17));

        vm.SetSelectedRowCommand.Execute([parent]);
        // The parent is set from the selection, as with the EFP links.
        vm.SetMarginParentCommand.Execute();
        parent.TenorPremium.BidMargin.Margin.EditValue = 0.3m;
        vm.SetSelectedRowCommand.Execute([child]);
        vm.SetMarginChildrenCommand.Execute();

        // A new child takes the parent's margins at once, and each later edit of the parent.
        Assert.Equal((0.3m, 0.00m), Margins(child));
        // A two-row group draws Top on the parent and Bottom on its only child.
        Assert.Equal((GroupedCellBorderType.Top, GroupedCellBorderType.Bottom), (parent.TenorPremium.CellBorderType, child.TenorPremium.CellBorderType));
        parent.TenorPremium.AskMargin.Margin.EditValue = 0.4m;
        Assert.Equal((0.3m, 0.4m), Margins(child));
        Assert.Equal((0.00m, 0.00m), Margins(later));

        Assert.True(vm.SetMarginChildrenBelowParentCommand.CanExecute());
        // Every business day after the parent becomes a child and takes 0.3 and 0.4, not only the
        // selected one.
        vm.SetMarginChildrenBelowParentCommand.Execute();
        var below = vm.DailyPriceRows.Where(r => r.IsBusinessDay && r.DailyTenor.Date > parent.DailyTenor.Date).ToList();
        Assert.All(below, r => Assert.Equal((true, 0.3m, 0.4m), (r.TenorPremium.IsChild, r.TenorPremium.BidMargin.Margin.Value, r.TenorPremium.AskMargin.Margin.Value)));
        // Day 14, above the parent, keeps its 0.00 margins.
        Assert.Equal((0.00m, 0.00m), Margins(Day(vm, 14)));
        // The copied margins are complete, so they can be sent.
        Assert.True(TenorPremiums(vm).CanUpdatePremiums);

        vm.ClearMarginDependenciesCommand.Execute();
        parent.TenorPremium.BidMargin.Margin.EditValue = 0.5m;

        // After clearing the links, the parent's 0.5 no longer reaches the child, which keeps its
        // last copied 0.3 and 0.4.
        Assert.Equal((0.3m, 0.4m), Margins(child));
        Assert.All(vm.DailyPriceRows.Where(r => r.IsBusinessDay),
            r => Assert.Equal((false, false, GroupedCellBorderType.None), (r.TenorPremium.IsParent, r.TenorPremium.IsChild, r.TenorPremium.CellBorderType)));
        // With no parent left, the below-parent command turns off.
        Assert.False(vm.SetMarginChildrenBelowParentCommand.CanExecute());
    }

    [Fact]
    public async Task ClearPremiums_FromAnAddedDay_ZeroesPricedDaysAndEmptiesTheOthers()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        vm.SelectedRow = Day(vm, 15);
        // Day 15 is a server row, so Clear Premiums cannot run from it.
        Assert.False(vm.ClearPremiumsCommand.CanExecute());
        vm.AddRowsCommand.Execute();
        var added = vm.DailyPriceRows.Where(r => r.IsExtended && r.IsBusinessDay).ToList();
        added.ForEach(r => r.TenorPremium.BidMargin.Margin.EditValue = 0.1m);
        added.ForEach(r => r.TenorPremium.AskMargin.Margin.EditValue = 0.2m);
        // The third added day gets a mid, so clearing treats it differently from the others.
        added[2].ManualPriceCell.MidPrice = 80.0m;
        // The clear runs from the second added day downwards.
        vm.SelectedRow = added[1];
        Assert.True(vm.ClearPremiumsCommand.CanExecute());

        vm.ClearPremiumsCommand.Execute();

        // The first added day, above the selection, keeps 0.1 and 0.2; from the selection down,
        // days with no mid are emptied and the priced third day is set to 0.00 on both sides.
        Assert.Equal([(0.1m, 0.2m), (null, null), (0.00m, 0.00m), (null, null)], added.Select(Margins));
        Assert.Equal((0.00m, 0.00m), Margins(Day(vm, 15)));
    }

    [Fact]
    public async Task PastePrices_WithoutTheWindowsClipboard_ShowsTheFailure_AndTheGridStaysEditable()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Records each error dialog that the service shows during the paste.
        var dialogs = Wait.Record(host.Get<IErrorMessageDialogService>().OnShowDialog);
        var row = Day(vm, 15);

        // With no Windows clipboard in the test host, the paste fails instead of changing the row.
        vm.PastePricesCommand.Execute(row);

        Assert.Equal("Paste Daily Prices Failed", Assert.Single(dialogs).Header);
        // The failed paste leaves the row's mid untouched.
        Assert.Null(row.ManualPriceCell.MidPrice);
        // The row and band edit handlers are switched back on.
        var overrides = ManualCurve(vm).ManualOverridesBand;
        row.ManualPriceCell.MidPrice = 75.0m;
        row.TenorPremium.BidMargin.Margin.EditValue = 0.1m;
        // The manual cell, the override band and the premium header all respond, so the handlers
        // turned off for the paste are back on.
        Assert.True(row.ManualPriceCell.HasManualChange && overrides.HasChanges && TenorPremiums(vm).HasChanges);
    }

    [Fact]
    public async Task ClipboardText_IsReadAsOnePricePerLine()
    {
        // The parser needs no server, so this host is never connected.
        await using var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<DailyPricingModule>();
        }, connect: false);
        var parser = host.Get<IDailyPriceClipboardParser>();

        // One closing line break is dropped; a blank line is a day without a price; the current culture reads the numbers.
        Assert.Equal([74.25m, null, 75.5m], parser.GetPricesFromClipboardText($"{74.25m}\r\n\r\n {75.5m} \r\n"));
        // Only one closing break is dropped, so the second one still yields a trailing null.
        Assert.Equal([1m, null], parser.GetPricesFromClipboardText("1\r\n\r\n"));
        // A line that is not a number throws, rather than being read as a day without a price.
        Assert.Throws<FormatException>(() => parser.GetPricesFromClipboardText("74.25\r\nn/a"));
    }
}
