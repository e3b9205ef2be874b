/*
 * Checks that each kind of page edit made through the dashboard settings service ends up in the
 * settings file, read back through the file service, and that the published settings stream
 * agrees. One test edits a page's name, layout, filter, column widths, visible indexes, averages,
 * spreads, highlights and scratch-pad bindings, then compares every saved field. The other checks
 * where an added manual curve column lands when column order is kept, and that the grid-wide
 * column width survives the filter change. Both tests call LoadSettings before any edit.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>The dashboard settings store, written to the settings file and read back from it.</summary>
public class DashboardSettingsStoreTests
{
    /// <summary>
    /// Two curves of different definition types; the dictionary-keyed edits below use them as keys.
    /// </summary>
    private static readonly LinkedCurve Brent = new(1, PriceCurveDefinitionType.PriceCurve);
    private static readonly LinkedCurve BrentManual = new(7, PriceCurveDefinitionType.Manual);

    /// <summary>
    /// Reads the file afresh on each call. Single throws if the page is missing or saved twice.
    /// </summary>
    private static DashboardSettings SavedPage(DashboardTestHost host, int page) =>
        host.Get<IDashboardSettingsFileService>().LoadDashboardSettings().DashboardSettings.Single(d => d.PageNumber == page);

    [Fact]
    public async Task PageEdits_AreSavedToTheFile_AndReadBack()
    {
        using var app = new TempAppFolder();
        await using var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var store = host.Get<IDashboardSettingsService>();
        store.LoadSettings();

        store.AddDashboard(1, "Price Dashboard");
        store.AddDashboard(2, "Price Dashboard");
        store.UpdateDashboardName("Crude", 2);
        // Page 1 is removed after page 2 exists, so only page 2 should remain in both the stream
        // and the file.
        store.RemoveDashboard(1);
        store.UpdateLayout(true, false, 2);
        store.UpdateFilterSettings([new FilterSettingsItem(Brent), new FilterSettingsItem(BrentManual, 1)], 2, false);
        store.UpdateColumnWidthSettings(new() { [Brent] = 120 }, 2);
        store.UpdateBandVisibleIndexSettings(new() { [Brent] = 2, [BrentManual] = 1 }, 2);
        store.UpdateAverages(new() { [Brent] = [1, 2] }, 2);
        store.UpdateSpreads(new() { [BrentManual] = [3] }, 2);
        store.UpdateHighlights(new() { [Brent] = [4] }, 2);
        store.UpdateScratchPadBindings([new WorksheetSettings
        {
            WorksheetId = 5,
            WorksheetBindingListCollection = [new WorksheetBindingList { ColumnIndex = 1, RowIndex = 2, BindingListItems = [new BindingListItemSetting { CurveId = 1, Tenor = 3 }] }]
        }], 2);

        var published = await store.DashboardSettings.FirstAsync();
        Assert.Equal([(2, "Crude")], published!.DashboardSettings.Select(d => (d.PageNumber, d.Name)));
        var saved = host.Get<IDashboardSettingsFileService>().LoadDashboardSettings();
        var page = Assert.Single(saved.DashboardSettings);
        Assert.Equal((2, "Crude", true, false), (page.PageNumber, page.Name, page.ShowPriceGridPanel, page.ShowScratchPadPanel));
        // Columns come out in filter-list order, not visible-index order: Brent is first even
        // though its index is 2. A curve absent from a dictionary keeps that value empty, so
        // BrentManual has no width, averages or highlights.
        Assert.Equal(
            [(Brent, 120d, 2, "1,2", "", "4"), (BrentManual, (double?)null, 1, "", "3", "")],
            page.PriceGridSettings.PriceColumnSettings.Select(c => (c.LinkedCurve, c.ColumnWidth, c.VisibleIndex,
                string.Join(",", c.Averages), string.Join(",", c.Spreads), string.Join(",", c.Highlights))));
        var binding = Assert.Single(Assert.Single(page.ScratchPadSettings.WorksheetSettingsList).WorksheetBindingListCollection);
        Assert.Equal((1, 2, 1, 3), (binding.ColumnIndex, binding.RowIndex, binding.BindingListItems[0].CurveId, binding.BindingListItems[0].Tenor));
    }

    [Fact]
    public async Task FilterKeepingColumnOrder_PutsNewManualColumnAfterItsPriceCurve_AndKeepsTheGridWidth()
    {
        using var app = new TempAppFolder();
        await using var host = await DashboardTestHost.StartAsync(app.Register, connect: false);
        var store = host.Get<IDashboardSettingsService>();
        var gasoil = new LinkedCurve(2, PriceCurveDefinitionType.PriceCurve);
        store.LoadSettings();
        store.AddDashboard(1, "Price Dashboard");
        store.UpdateFilterSettings([new FilterSettingsItem(Brent), new FilterSettingsItem(gasoil)], 1, true);
        store.UpdateColumnWidth(80, 1);

        // Trace: Brent and gasoil held indexes 1 and 2. BrentManual is inserted after Brent, which
        // pushes gasoil to 3.
        store.UpdateFilterSettings([new FilterSettingsItem(Brent), new FilterSettingsItem(gasoil), new FilterSettingsItem(BrentManual, 1)], 1, true);

        var grid = SavedPage(host, 1).PriceGridSettings;
        // VisibleIndex ?? 0 turns a missing index into 0, which fails against the expected 1 to 3.
        Assert.Equal([(Brent, 1), (BrentManual, 2), (gasoil, 3)], grid.PriceColumnSettings.Select(c => (c.LinkedCurve, c.VisibleIndex ?? 0)));
        Assert.Equal(80, grid.ColumnWidth);
    }
}
