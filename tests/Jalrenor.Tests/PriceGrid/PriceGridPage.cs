using System.Reactive.Disposables;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.Controllers;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid;
using Jalrenor.Gui.PriceGrid.Controllers;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Controllers.Display;
using Jalrenor.Gui.PriceGrid.Services;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Tests.Support;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.PriceGrid;

/// <summary>
/// One markets page with its price grid, wired as the markets dashboard wires it (filter, user markets, update
/// reasons, saved filter, load service and the grid controller), showing the given curves.
/// </summary>
internal sealed class PriceGridPage : IDisposable
{
    public const int PageNumber = 1;
    public static readonly LinkedCurve Brent = new(1, PriceCurveDefinitionType.PriceCurve);
    public static readonly LinkedCurve Gasoil = new(2, PriceCurveDefinitionType.PriceCurve);
    public static readonly LinkedCurve BrentManual = new(3, PriceCurveDefinitionType.Manual);

    private readonly CompositeDisposable _services;

    /// <summary>Markets pages list only curves priced by expiry dates (in the seed, Gasoil's), so Brent and the Brent manual curve are made so.</summary>
    /// <param name="registerModules">Further modules the test uses beside the page.</param>
    public static async Task<DashboardTestHost> StartHostAsync(List<int>? reconnectDelaysSeconds = null, Action<IServiceCollection>? registerModules = null)
    {
        var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<MarketsCommonModule>();
            s.RegisterModule<PriceGridModule>();
            s.RegisterModule<Jalrenor.Gui.Dashboard.ToolBar.ToolBarModule>();
            s.AddTransient<IRemovePriceBandService, RemovePriceBandService>();
            registerModules?.Invoke(s);
        }, connect: false, reconnectDelaysSeconds: reconnectDelaysSeconds);
        PriceByExpiryDates(host.State);
        await host.ConnectAsync();
        return host;
    }

    public static void PriceByExpiryDates(ServerState state) =>
        state.PriceCurveDefinitions = state.PriceCurveDefinitions.Select(c => c.Id is 1 or 3
            ? AdminWrites.Clone(c, new { ProductDefinition = new { PricingTenorGroup = PricingTenorGroupType.ExpiryDates } }) : c).ToList();

    public PriceGridPage(DashboardTestHost host, params LinkedCurve[] shown)
    {
        var settings = host.Get<IDashboardSettingsService>();
        settings.InitializeWithDefaultSettings(PageNumber);
        settings.UpdateFilterSettings(shown.Select(c => new FilterSettingsItem(c)).ToList(), PageNumber, false);
        settings.LoadSettings();

        var filter = host.Get<IServiceFactory<IMarketsFilterViewModelController>>().Create();
        Grid = host.Get<IServiceFactory<IPriceGridViewModelController>>().Create();
        var display = host.Get<IServiceFactory<IGridDisplaySettingsController>>().Create();
        // As the markets dashboard does: the grid's own toolbar is the page's, shared with the filter and display settings.
        var toolBar = Grid.ViewModel.ToolBar;
        toolBar.PageNumber = PageNumber;
        filter.ViewModel.ToolBar = toolBar;
        display.ViewModel.ToolBar = toolBar;

        var dataSource = host.Get<IServiceFactory<ITenorPriceRowDataSource>>().Create();
        var removeBand = host.Get<IRemovePriceBandService>();
        var manualFilterChanged = host.Get<IServiceFactory<IManualFilterChangedService>>().Create();
        var markets = host.Get<IServiceFactory<IUserMarketsWithSettingsService>>().Create();
        var reasons = host.Get<IServiceFactory<IUserMarketsUpdateReasonService>>().Create();
        var updateSettings = host.Get<IServiceFactory<IUserMarketsUpdateSettingsService>>().Create();
        var load = host.Get<IServiceFactory<IPriceGridLoadService>>().Create();
        _services = new CompositeDisposable(load, updateSettings, reasons, markets, Grid, display, filter, manualFilterChanged, dataSource);

        markets.Initialize(PageNumber, filter.DataSource, manualFilterChanged, removeBand);
        Grid.ViewModel.GridDisplaySettings = display.ViewModel;
        ScratchPad = host.Get<IScratchPadClipboard>();
        Grid.Initialize(PageNumber, dataSource, removeBand, host.Get<IScratchPadPriceCurvesService>(), ScratchPad, load.LoadGrid);
        load.Initialize(reasons.UserMarketsFilter, PageNumber);
        reasons.Initialize(markets);
        updateSettings.Initialize(reasons, PageNumber);
        filter.Initialize(markets, manualFilterChanged);
    }

    public IPriceGridViewModelController Grid { get; }

    public PriceGridViewModel ViewModel => Grid.ViewModel;

    public IScratchPadClipboard ScratchPad { get; }

    /// <summary>Where a cell sits in the grid, as the view reports a selected cell.</summary>
    public GridCellPoint Point(PriceCellViewModel cell, ColumnType columnType = ColumnType.LivePrice)
    {
        var row = ViewModel.TenorPriceRows.First(r => r.PriceCells.Contains(cell));
        return new GridCellPoint(ViewModel.TenorPriceRows.IndexOf(row), columnType, row.PriceCells.IndexOf(cell));
    }

    /// <summary>The monthly cells of a curve's column, in grid order.</summary>
    public List<PriceCellViewModel> Months(LinkedCurve curve) =>
        ViewModel.Model().PriceCurveLookup[curve].Where(c => c.PriceCellInfo().TenorType == RowTenorType.Monthly).ToList();

    /// <summary>Waits until the grid is shown (built and bound).</summary>
    public Task Shown() => Until(() => ViewModel.ShowGrid && !ViewModel.IsBusy && ViewModel.Model().PriceCurveLookup != null);

    public void Dispose() => _services.Dispose();
}
