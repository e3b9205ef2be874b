/*
 * Tests of the manual override and EFP bands on the seeded daily grid, each opened with Start and
 * disposed through await using. Edits go straight onto row view models and commands, and the band
 * flags (HasChanges, HasErrors, ErrorText, CanUndoChanges) are asserted right after each edit with
 * no wait, so they must change within the edit itself. Parent and child links are built by setting
 * the selection with SetSelectedRowCommand and then running a link command, which acts on that
 * selection. Each undo is checked to restore the server values and to leave the band following
 * later edits.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using static Jalrenor.Tests.DailyPricing.DailyPricingGrid;

namespace Jalrenor.Tests.DailyPricing;

public class DailyPricingOverridesAndEfpTests
{
    /// <summary>
    /// Picks this narrative's own month item for the March tenor; Single throws unless its list
    /// holds exactly one such item, and the result is compared with the children's items, so every
    /// narrative is expected to offer that month.
    /// </summary>
    private static EfpMonthItem March(EfpNarrativeViewModel efp) =>
        efp.EfpMonthItems.Single(m => m.Tenor == new MonthlyTenor(new DateTime(2027, 3, 1)));

    [Fact]
    public async Task ManualOverrides_FlagChangesAndMissingPrices_AndUndoRestoresTheServerMidsAndDropsAddedRows()
    {
        // Start returns only once the grid has loaded and its band handlers are on, so the edits
        // below already reach the bands.
        var (host, vm) = await Start();
        await using var _ = host;
        var band = ManualCurve(vm).ManualOverridesBand;
        // Counted before Add Rows, so the undo can be checked to remove exactly the rows that were
        // added.
        var rowCount = vm.DailyPriceRows.Count;
        // A snapshot of the business-day rows taken before any edit; the asserts after the undo
        // run on these same objects.
        var businessDays = vm.DailyPriceRows.Where(r => r.IsBusinessDay).ToList();

        // Only 14 Dec has a server mid, so the mandatory business days after it are missing.
        Assert.Equal((true, "Missing Prices", false), (band.HasErrors, band.ErrorText, band.HasChanges));
        // Only the null mids are filled, so day 14 keeps its seeded 74.2 and every mandatory day
        // now has a price.
        businessDays.Where(r => r.ManualPriceCell.MidPrice == null).ToList().ForEach(r => r.ManualPriceCell.MidPrice = 75.0m);
        Assert.Equal((false, null, true, true), (band.HasErrors, band.ErrorText, band.HasChanges, band.CanUndoChanges));
        Assert.All(businessDays, r => Assert.True(r.ManualPriceCell.CurveOverridesChanged && r.ManualPriceCell.IsValid));
        // A gap between priced days is missing too.
        Day(vm, 16).ManualPriceCell.MidPrice = null;
        // The gap makes the cell itself invalid as well as the band.
        Assert.Equal((true, "Missing Prices", false), (band.HasErrors, band.ErrorText, Day(vm, 16).ManualPriceCell.IsValid));
        // Day 16 is priced again so that only the day-14 case decides the next asserts.
        Day(vm, 16).ManualPriceCell.MidPrice = 75.0m;
        // An unpriced day before the first price is fine when it is not tradeable, and new rows are not mandatory.
        Day(vm, 14).ManualPriceCell.IsTradeable = false;
        vm.AddRowsCommand.Execute();
        Assert.True(vm.DailyPriceRows.Count > rowCount);
        // Day 14 was seeded at 74.2, yet its mid reads null here once it is untradeable; the cell
        // still counts as valid and the band shows no error.
        Assert.Equal((null, true, false), (Day(vm, 14).ManualPriceCell.MidPrice, Day(vm, 14).ManualPriceCell.IsValid, band.HasErrors));

        // Only the override band is undone; the EFP and premium bands are not touched.
        band.UndoCommand.Execute();

        Assert.Equal(rowCount, vm.DailyPriceRows.Count);
        // Days 15 and 16 were set to 75.0 above, but only day 14 had a server mid, so the undo
        // leaves 74.2 and two nulls.
        Assert.Equal([74.2m, null, null], new[] { 14, 15, 16 }.Select(d => Day(vm, d).ManualPriceCell.MidPrice));
        Assert.True(Day(vm, 14).ManualPriceCell.IsTradeable);
        Assert.All(businessDays, r => Assert.False(r.ManualPriceCell.HasManualChange || r.ManualPriceCell.CurveOverridesChanged));
        // HasErrors is true again because days 15 and 16 are back to having no price.
        Assert.Equal((false, false, true), (band.HasChanges, band.CanUndoChanges, band.HasErrors));
        // The band follows the rows again after the undo.
        Day(vm, 15).ManualPriceCell.MidPrice = 75.0m;
        Assert.True(band.HasChanges);
    }

    [Fact]
    public async Task EfpBand_FlagsAMonthWithoutValue_CopiesParentEditsToChildren_AndUndoRestoresTheServerEfp()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var header = ManualCurve(vm);
        var band = header.EfpBand;
        // The parent is day 14's narrative; the child is the whole day-16 row, because its mid is
        // set below.
        var parent = Day(vm, 14).EfpNarrative;
        var child = Day(vm, 16);
        // Children take the parent's EFP only where they have a mid; 15 Dec has none and keeps its server EFP.
        child.ManualPriceCell.MidPrice = 75.0m;
        // The selection must be set first, as the parent command works on the selected rows.
        vm.SetSelectedRowCommand.Execute([Day(vm, 14)]);
        vm.SetEfpParentCommand.Execute();
        // Day 15 is linked as a child too, though it has no mid.
        vm.SetSelectedRowCommand.Execute([Day(vm, 15), child]);
        vm.SetEfpChildrenCommand.Execute();
        // Linking alone records neither a change nor an error in the EFP band.
        Assert.False(band.HasChanges || band.HasErrors);

        // A month with no value yet marks a change and the missing value error, which the manual
        // curve header's own text also carries.
        parent.EfpMonthItem = March(parent);
        Assert.Equal((true, true, "Missing EFP Values(s)"), (band.HasChanges, band.HasErrors, band.ErrorText));
        Assert.Contains("Missing EFP Values(s)", header.ErrorText);
        // Once the parent has a value, the priced child takes both its month and its value; day 15
        // keeps its server EFP of the February month at -0.5.
        parent.EfpValue = 0.3m;
        Assert.Equal((March(parent), 0.3m), (child.EfpNarrative.EfpMonthItem, child.EfpNarrative.EfpValue));
        Assert.Equal((new MonthlyTenor(new DateTime(2027, 2, 1)), -0.5m), (Day(vm, 15).EfpNarrative.EfpMonthItem.Tenor, Day(vm, 15).EfpNarrative.EfpValue));
        // With the value in place, the error clears and ErrorText goes back to null while the
        // change remains.
        Assert.Equal((true, false, null), (band.HasChanges, band.HasErrors, band.ErrorText));

        band.UndoCommand.Execute();

        // Both narratives return to no month and no value, so the child's copied EFP is undone
        // with the parent's edit.
        Assert.All(new[] { parent, child.EfpNarrative }, e => Assert.Equal((null, null, false), (e.EfpMonthItem, e.EfpValue, e.HasChanged)));
        Assert.Equal((false, false, false), (band.HasChanges, band.CanUndoChanges, band.HasErrors));
        // The parent link still copies once the band is following the rows again.
        parent.EfpMonthItem = March(parent);
        Assert.Equal(March(parent), child.EfpNarrative.EfpMonthItem);
    }

    [Fact]
    public async Task SelectedRows_MarkTheirEfpAndPremiumCells_TheSelectedRowItsManualCell_AndClearPremiumsFollowsAnExtendedRow()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Counts the CanExecuteChanged raises of Clear Premiums caused by the selection changes
        // below.
        var clearPremiumsRaised = 0;
        vm.ClearPremiumsCommand.CanExecuteChanged += (_, _) => clearPremiumsRaised++;

        vm.SetSelectedRowCommand.Execute([Day(vm, 14), Day(vm, 16)]);
        // The second selection replaces the first: day 14 drops out and day 15 comes in.
        vm.SetSelectedRowCommand.Execute([Day(vm, 15), Day(vm, 16)]);

        Assert.Equal([15, 16], vm.DailyPriceRows.Where(r => r.EfpNarrative.IsSelected).Select(r => r.DailyTenor.Date.Day));
        // On each row the premium cell and both margins follow the EFP cell's selection, while a
        // multi-row selection marks no manual cell.
        Assert.All(vm.DailyPriceRows, r => Assert.Equal(
            (r.EfpNarrative.IsSelected, r.EfpNarrative.IsSelected, r.EfpNarrative.IsSelected, false),
            (r.TenorPremium.IsSelected, r.TenorPremium.BidMargin.IsSelected, r.TenorPremium.AskMargin.IsSelected, r.ManualPriceCell.IsSelected)));
        // Polls for one raise per selection command above; a third raise would keep the count from
        // ever matching.
        await Until(() => clearPremiumsRaised == 2);

        vm.SelectedRow = Day(vm, 14);
        // Setting SelectedRow moves the manual cell mark: day 14 loses it when day 15 takes it.
        vm.SelectedRow = Day(vm, 15);
        Assert.Equal([Day(vm, 15)], vm.DailyPriceRows.Where(r => r.ManualPriceCell.IsSelected));
        // Clear Premiums stays off while the selected row is an ordinary, non-extended one.
        Assert.False(vm.ClearPremiumsCommand.CanExecute());
        // Add Rows selects the last new row, which is an extended one.
        vm.AddRowsCommand.Execute();
        // The new selection takes the manual cell mark away from day 15.
        Assert.True(vm.SelectedRow.IsExtended && vm.SelectedRow.ManualPriceCell.IsSelected && !Day(vm, 15).ManualPriceCell.IsSelected);
        Assert.True(vm.ClearPremiumsCommand.CanExecute());
    }

    [Fact]
    public async Task EfpGrouping_LinksParentAndChildrenWithBorders_ChildrenTakeTheParentEfp_AndClearingUnlinks()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Business-day narratives in row order, so efps[0] is day 14's, efps[1] day 15's, efps[2]
        // day 16's.
        var efps = vm.DailyPriceRows.Where(r => r.IsBusinessDay).Select(r => r.EfpNarrative).ToList();
        var parent = Day(vm, 14).EfpNarrative;
        var child = Day(vm, 16).EfpNarrative;
        // Day 16 gets a mid so that, once linked, it takes the parent's EFP.
        Day(vm, 16).ManualPriceCell.MidPrice = 75.0m;
        parent.EfpMonthItem = March(parent);
        parent.EfpValue = 0.3m;
        // With no parent set, there is nothing to hang children under.
        Assert.False(vm.SetEfpChildrenBelowParentCommand.CanExecute());

        vm.SetSelectedRowCommand.Execute([Day(vm, 14)]);
        vm.SetEfpParentCommand.Execute();
        // A parent without children is drawn with a Single border.
        Assert.Equal((true, GroupedCellBorderType.Single), (parent.IsParent, parent.CellBorderType));
        Assert.True(vm.SetEfpChildrenBelowParentCommand.CanExecute());

        vm.SetSelectedRowCommand.Execute([Day(vm, 15), Day(vm, 16)]);
        vm.SetEfpChildrenCommand.Execute();
        // Parent day 14 gets Top, day 15 Middle, day 16 Bottom as the last child, and day 17
        // outside the group gets None.
        Assert.Equal([GroupedCellBorderType.Top, GroupedCellBorderType.Middle, GroupedCellBorderType.Bottom, GroupedCellBorderType.None],
            efps.Take(4).Select(e => e.CellBorderType));
        // The child copies the parent's March month and 0.3 and can no longer pick its own month.
        Assert.Equal((March(parent), 0.3m, false), (child.EfpMonthItem, child.EfpValue, child.CanEditEfpMonth));
        // 15 Dec has no mid, so it keeps its own server EFP.
        Assert.Equal(-0.5m, Day(vm, 15).EfpNarrative.EfpValue);

        // Every business day after the parent becomes a child, not only the selected ones.
        vm.SetEfpChildrenBelowParentCommand.Execute();
        Assert.All(efps.Skip(1), e => Assert.True(e.IsChild && !e.IsParent));
        // The group now ends at the last business day, which carries the Bottom border.
        Assert.Equal([GroupedCellBorderType.Middle, GroupedCellBorderType.Bottom], efps.TakeLast(2).Select(e => e.CellBorderType));

        // A new parent further down ends the old group: rows above it are no longer bordered.
        vm.SetSelectedRowCommand.Execute([Day(vm, 16)]);
        vm.SetEfpParentCommand.Execute();
        // Day 14 stops being a parent, day 15 stays flagged as a child but loses its border, and
        // day 16 starts a new group with Top.
        Assert.Equal([(false, false, GroupedCellBorderType.None), (false, true, GroupedCellBorderType.None), (true, false, GroupedCellBorderType.Top)],
            efps.Take(3).Select(e => (e.IsParent, e.IsChild, e.CellBorderType)));
        // As the new parent, day 16 can pick its own month again.
        Assert.True(child.CanEditEfpMonth);

        vm.ClearEfpDependenciesCommand.Execute();
        Assert.All(efps, e => Assert.Equal((false, false, GroupedCellBorderType.None), (e.IsParent, e.IsChild, e.CellBorderType)));
        // With no parent left, the below-parent command turns off again.
        Assert.False(vm.SetEfpChildrenBelowParentCommand.CanExecute());
    }
}
