/*
 * Scratch pad tests without the spreadsheet view. Pad starts a host that never connects to a
 * server and creates the page-1 scratch pad controller. It gives the controller a new row data
 * source, a format settings service, the price-curve service and the clipboard. Tests feed curves
 * through the price-curve service, copy grid data through the clipboard, and then run the view
 * model's commands with DevExpress worksheet ranges and bindings. Results are read back from the
 * view model's binding, header and tenor updates and from the page's saved settings, which Saved
 * formats as "(column,row): curve/tenor ...".
 */
using DevExpress.Spreadsheet;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.ScratchPad;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controllers;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Tests.DashboardCommon;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.ScratchPad;

/// <summary>
/// The scratch pad of page 1 as the markets dashboard starts it: its controller made by the module's factory and
/// given the page's price-curve and clipboard services, fed with the curves the price grid sends. The spreadsheet
/// view stays out: a stand-in workbook gives the ranges and bindings the view would report.
/// </summary>
public class ScratchPadTests
{
    private const int Page = 1;
    private static readonly LinkedCurve Brent = new(1, PriceCurveDefinitionType.PriceCurve);

    private sealed class Pad
    {
        public required DashboardTestHost Host { get; init; }
        public required IDashboardSettingsService Settings { get; init; }
        public required IScratchPadPriceCurvesService Curves { get; init; }
        public required IScratchPadClipboard Clipboard { get; init; }
        public required IScratchPadController Controller { get; init; }
        /// <summary>
        /// A new DevExpress workbook's active sheet. Its Id ties the command arguments to the saved
        /// worksheet settings.
        /// </summary>
        public Worksheet Sheet { get; } = new Workbook().Worksheets.ActiveWorksheet;
        /// <summary>The price grid's rows as the last start gave them to the scratch pad.</summary>
        public ITenorPriceRowDataSource Rows { get; private set; } = null!;

        /// <summary>The page's scratch pad as the markets dashboard service initializes it.</summary>
        public static async Task<Pad> StartAsync(TempAppFolder app)
        {
            // With connect: false the host stays unconnected, so the tests hand prices to the pad
            // through the services they call directly.
            var host = await DashboardTestHost.StartAsync(s =>
            {
                app.Register(s);
                s.RegisterModule<PriceGridCommonModule>();
                s.RegisterModule<MarketsCommonModule>();
                s.RegisterModule<ScratchPadModule>();
            }, connect: false);
            var settings = host.Get<IDashboardSettingsService>();
            settings.InitializeWithDefaultSettings(Page);
            settings.LoadSettings();
            var pad = new Pad
            {
                Host = host, Settings = settings, Curves = host.Get<IScratchPadPriceCurvesService>(),
                Clipboard = host.Get<IScratchPadClipboard>(), Controller = host.Get<IServiceFactory<IScratchPadController>>().Create()
            };
            // The first controller is initialized before the pad is returned.
            pad.Restart();
            return pad;
        }

        /// <summary>
        /// Each restart makes a new row data source and format settings service but reuses the
        /// pad's clipboard. The controller and curves service default to the pad's own, so a test
        /// can start a second controller.
        /// </summary>
        public IScratchPadController Restart(IScratchPadController? controller = null, IScratchPadPriceCurvesService? curves = null)
        {
            controller ??= Controller;
            Rows = Host.Get<IServiceFactory<ITenorPriceRowDataSource>>().Create();
            controller.Initialize(Page, Rows,
                Host.Get<IServiceFactory<IScratchPadFormatSettingsService>>().Create(), curves ?? Curves, Clipboard);
            return controller;
        }

        /// <summary>Binds the view model's latest binding update into the stand-in sheet, as the view does.</summary>
        public List<WorksheetDataBinding> Bind()
        {
            // Each entry of BindingsToCreate pairs a cell point with a price list and is bound on
            // the sheet at that row and column. All of the sheet's bindings are returned for the
            // commands that take them.
            foreach (var (point, prices) in Controller.ViewModel.WorksheetDataBindingsUpdate.BindingsToCreate)
                Sheet.DataBindings.BindToDataSource(prices, point.RowIndex, point.ColumnIndex);
            return Sheet.DataBindings.ToList();
        }

        /// <summary>The saved bindings of the sheet: anchor column, row and the curve tenors bound there.</summary>
        public List<string> Saved() =>
            Settings.GetDashboardSettingsForPage(Page).ScratchPadSettings.WorksheetSettingsList
                .Where(w => w.WorksheetId == Sheet.Id)
                .SelectMany(w => w.WorksheetBindingListCollection)
                .Select(b => $"({b.ColumnIndex},{b.RowIndex}): " + string.Join(" ", b.BindingListItems.Select(i => $"{i.CurveId}/{i.Tenor}")))
                .ToList();
    }

    /// <summary>
    /// Produces the same text as Pad.Saved, so expected and saved bindings compare as strings.
    /// </summary>
    private static string Saved(int column, int row, IEnumerable<TenorPriceCell> cells) =>
        $"({column},{row}): " + string.Join(" ", cells.Select(c => $"{c.CurveId}/{c.Tenor}"));

    /// <summary>
    /// Tenors count up from 202601 by index: Prices(70.5m, 71m, 71.5m) gives Brent 202601, 202602
    /// and 202603.
    /// </summary>
    private static List<TenorPriceCell> Prices(params decimal[] values) =>
        values.Select((v, i) => new TenorPriceCell(Brent.Id, 202601 + i, new PriceValue { Value = v })).ToList();

    /// <summary>Copies Brent's column with its header from the price grid and imports it at column 1, row 1.</summary>
    private static List<TenorPriceCell> Import(Pad pad)
    {
        // The curve service is given Brent before the clipboard copy. The copy carries one price
        // list, no tenors and the header "Brent".
        var brent = Prices(70.5m, 71m, 71.5m);
        pad.Curves.UpdatePriceCurves(new() { [Brent] = brent });
        pad.Clipboard.CopyToClipboard([brent], [], ["Brent"]);
        var import = pad.Controller.ViewModel.ImportPriceGridCommand;
        // The import range is the single cell at column 1, row 1.
        Assert.True(import.CanExecute(null!));
        import.Execute(new ImportPriceGridArgs(pad.Sheet.Id, [], pad.Sheet.Range.FromLTRB(1, 1, 1, 1)));
        return brent;
    }

    [Fact]
    public async Task Import_from_the_price_grid_binds_the_curve_prices_under_the_header_and_saves_the_binding()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;

        var brent = Import(pad);

        var vm = pad.Controller.ViewModel;
        Assert.Equal(["Brent"], vm.WorksheetHeadersUpdate.Headers);
        var (point, bound) = Assert.Single(vm.WorksheetDataBindingsUpdate.BindingsToCreate);
        // The header sits in the import cell. The prices are anchored one row below it, at column
        // 1, row 2, and saved there with all three tenors.
        Assert.Equal(new CellPoint(1, 2), point);
        Assert.Equal(brent.Select(c => c.Value), bound);
        Assert.Equal([Saved(1, 2, brent)], pad.Saved());
    }

    [Fact]
    public async Task A_new_start_restores_the_saved_bindings_onto_the_curves_the_grid_sends()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        Import(pad);

        // A new start: a new controller and the price grid's first curves, with new price values.
        var curves = pad.Host.Get<IScratchPadPriceCurvesService>();
        // A second controller is started on the host's curves service. The grid's first curves
        // then bring new values 80, 81 and 82, and the saved binding is rebuilt on the same sheet
        // and point with those values.
        var restarted = pad.Restart(pad.Host.Get<IServiceFactory<IScratchPadController>>().Create(), curves);
        var live = Prices(80m, 81m, 82m);
        curves.UpdatePriceCurves(new() { [Brent] = live });

        var (point, bound) = Assert.Single(restarted.ViewModel.WorksheetDataBindingsUpdate.BindingsToCreate);
        Assert.Equal((pad.Sheet.Id, new CellPoint(1, 2)), (restarted.ViewModel.WorksheetDataBindingsUpdate.WorksheetId, point));
        Assert.Equal(live.Select(c => c.Value), bound);
    }

    [Fact]
    public async Task A_reconnect_clears_the_sheet_and_restores_the_bindings_from_the_settings()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);
        var vm = pad.Controller.ViewModel;

        // Clearing sets the Clear action and drops the document path. Restoring sets Update and
        // rebinds the saved prices from the settings.
        pad.Curves.NotifyClearBindings();
        Assert.Equal(WorksheetDataBindingsUpdateAction.Clear, vm.WorksheetDataBindingsUpdate.UpdateAction);
        Assert.Null(vm.DocumentSourcePath);

        pad.Curves.NotifyRestoreBindings();
        Assert.Equal(WorksheetDataBindingsUpdateAction.Update, vm.WorksheetDataBindingsUpdate.UpdateAction);
        Assert.Equal(brent.Select(c => c.Value), Assert.Single(vm.WorksheetDataBindingsUpdate.BindingsToCreate).Value);
    }

    [Fact]
    public async Task Editing_a_bound_cell_removes_its_price_from_the_binding()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);
        var bindings = pad.Bind();

        // The edited cell is the binding's first, at row 2 of column 1. All sheet bindings are
        // listed for removal, and the remaining two prices are saved anchored at (1,3).
        pad.Controller.ViewModel.CellValueChangedCommand.Execute(new CellEndEditArgs(2, 1, pad.Sheet.Id, bindings));

        Assert.Equal(bindings, pad.Controller.ViewModel.WorksheetDataBindingsUpdate.BindingsToRemove);
        Assert.Equal([Saved(1, 3, brent.Skip(1))], pad.Saved());
    }

    [Fact]
    public async Task Inserting_rows_above_shifts_the_binding_and_deleting_the_sheet_drops_it()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);
        var vm = pad.Controller.ViewModel;

        // The insert given as 0 and 1 moves the binding anchored at (1,2) two rows down, to (1,4).
        vm.InsertRowsCommand.Execute(new InsertRowsArgs(pad.Sheet.Id, 0, 1, pad.Bind()));
        Assert.Equal([Saved(1, 4, brent)], pad.Saved());

        // Removing the sheet also removes its saved bindings.
        vm.RemoveWorksheetCommand.Execute(pad.Sheet.Id);
        Assert.Empty(pad.Saved());
    }

    [Fact]
    public async Task Inserting_and_removing_columns_on_a_sheet_with_no_price_links_binds_nothing()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var vm = pad.Controller.ViewModel;

        // With no bindings on the sheet, inserting and removing columns saves nothing.
        vm.InsertColumnsCommand.Execute(new InsertColumnsArgs(pad.Sheet.Id, 2, 2));
        vm.PreRemoveColumnsCommand.Execute(new PreRemoveColumnsArgs(pad.Sheet.Id, 2, 3, pad.Sheet.DataBindings.ToList()));
        vm.PostRemoveColumnsCommand.Execute(new PostRemoveColumnsArgs(pad.Sheet.Id, 2, 3));

        Assert.Empty(pad.Saved());
    }

    /// <summary>A monthly price-grid row, with Brent's live price when one is given.</summary>
    private static TenorPriceRowViewModel Row(int month, decimal? price = null)
    {
        // A row without a price gets no cells. A priced row gets one Brent live-price cell
        // carrying its monthly tenor info.
        var tenor = new MonthlyTenor(month);
        var row = new TenorPriceRowViewModel(new TenorEnvelope(tenor));
        if (price is null) { return row; }
        var live = new LivePriceViewModel();
        live.MidPrice.Value = price;
        var cell = new PriceCellViewModel(null!, live, null!, null!);
        cell.SetPriceCellInfo(new PriceCellInfo(Brent, Gui.Markets.Common.Common.ColumnType.LivePrice, RowTenorType.Monthly, month, tenor));
        row.PriceCells.Add(cell);
        return row;
    }

    /// <summary>
    /// The source range is column 1, rows 2 to 4, holding the imported prices; the fill targets
    /// rows 5 and 6 below them.
    /// </summary>
    private static DragFillRangeArgs FillDown(Pad pad) =>
        new(pad.Sheet.Id, pad.Sheet.Range.FromLTRB(1, 2, 1, 4), pad.Sheet.Range.FromLTRB(1, 5, 1, 6), pad.Bind());

    [Fact]
    public async Task A_start_with_a_saved_scratch_pad_file_loads_the_sheet_from_it()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        // An empty file is placed at this path before the first curves arrive; once they do, the
        // document path is expected to point to it.
        var file = Path.Combine(app.Folder, "TEST", "ScratchPadSettings_1.xlsx");
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllBytes(file, []);

        pad.Curves.UpdatePriceCurves(new() { [Brent] = Prices(70.5m) });

        Assert.Equal(file, pad.Controller.ViewModel.DocumentSourcePath);
    }

    [Fact]
    public async Task Drag_fill_down_extends_the_binding_with_the_grid_next_months_and_clearing_it_removes_it()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);
        // Grid rows for 202603 to 202605 follow the imported months. The fill uses the rows after
        // 202603, so rows 5 and 6 take 202604 at 72 and 202605 at 72.5, and the binding grows to
        // five tenors at (1,2).
        pad.Rows.RefreshItems([Row(202603, 71.5m), Row(202604, 72m), Row(202605, 72.5m)]);
        var vm = pad.Controller.ViewModel;

        vm.DragFillRangeCommand.Execute(FillDown(pad));
        var filled = brent.Concat(pad.Rows.Items().Skip(1).Select(r => new TenorPriceCell(Brent.Id, r.TenorValue, r.PriceCells[0].LivePrice.MidPrice)));
        Assert.Equal([Saved(1, 2, filled)], pad.Saved());

        // Clearing rows 2 to 6 of column 1 covers the whole binding, so nothing stays saved.
        vm.ClearContentsCommand.Execute(new ClearContentsArgs(pad.Sheet.Id, pad.Bind(), pad.Sheet.Range.FromLTRB(1, 2, 1, 6)));
        Assert.Empty(pad.Saved());
    }

    [Fact]
    public async Task Drag_fill_down_over_a_month_without_a_live_price_binds_the_months_that_have_one()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);
        // 202604 has no price, so row 5 is left unbound. The imported binding keeps its three
        // tenors, and 202605 is saved on its own at (1,6).
        pad.Rows.RefreshItems([Row(202603, 71.5m), Row(202604), Row(202605, 72.5m)]);

        pad.Controller.ViewModel.DragFillRangeCommand.Execute(FillDown(pad));
        Assert.Equal([Saved(1, 2, brent), "(1,6): 1/202605"], pad.Saved());
    }

    [Fact]
    public async Task Importing_headers_alone_keeps_the_binding_in_the_next_column()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        var brent = Import(pad);

        // The clipboard now holds only a header. Importing it at column 0, row 2 updates the
        // headers, while the Brent binding in column 1 stays saved as before.
        pad.Clipboard.CopyToClipboard([], [], ["Gasoil"]);
        pad.Controller.ViewModel.ImportPriceGridCommand.Execute(new ImportPriceGridArgs(pad.Sheet.Id, pad.Bind(), pad.Sheet.Range.FromLTRB(0, 2, 0, 2)));

        Assert.Equal(["Gasoil"], pad.Controller.ViewModel.WorksheetHeadersUpdate.Headers);
        Assert.Equal([Saved(1, 2, brent)], pad.Saved());
    }

    [Fact]
    public async Task Pasting_a_month_end_date_upwards_gives_each_month_its_own_end()
    {
        using var app = new TempAppFolder();
        var pad = await Pad.StartAsync(app);
        await using var _ = pad.Host;
        // Row 5 of column 0 holds 31 May 2026. Pasting it upward into rows 2 to 4 steps back one
        // month per row and takes each month's last day: 30 April, 31 March and 28 February, since
        // 2026 is not a leap year.
        pad.Sheet.Cells[5, 0].Value = new DateTime(2026, 5, 31);

        pad.Controller.ViewModel.CopyPasteCommand.Execute(new CopyPasteArgs(pad.Sheet.Id, pad.Sheet.Range.FromLTRB(0, 5, 0, 5), pad.Sheet.Range.FromLTRB(0, 2, 0, 4), []));

        var dates = Assert.Single(pad.Controller.ViewModel.WorksheetTenorsUpdate.TenorCellRanges).Value;
        Assert.Equal([new DateTime(2026, 2, 28), new DateTime(2026, 3, 31), new DateTime(2026, 4, 30)], dates);
    }
}
