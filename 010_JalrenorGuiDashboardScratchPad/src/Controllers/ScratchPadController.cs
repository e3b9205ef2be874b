/*
 * Connects a spreadsheet view model to a per-page cache of price bindings, and keeps that cache
 * and the saved dashboard settings in step with what is shown. Initialize must run first: it
 * stores the page's services and waits for the first signal that dashboard settings are loaded.
 * Only then does the controller listen for price curves, clear requests and restore requests. The
 * first non-null price curve set restores bindings from settings; later sets go through a
 * curve-removal check. Each spreadsheet edit command builds a PriceCellRangeBindingsUpdate from
 * the cache. Most of them push it to the view model through ApplySpreadsheetBindings, then write
 * it back with UpdateBindingsCacheAndDashboardSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DevExpress.Spreadsheet;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;
using Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;
using Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controllers;

internal sealed class ScratchPadController : IScratchPadController, IDisposable
{
    /// <summary>
    /// The fields from here to _schedulerProvider come from the constructor. The dispatcher
    /// scheduler is where every view-model-touching subscription is observed.
    /// </summary>
    private readonly IScratchPadBindingsCache _bindingsCache;
    private readonly IScratchPadSettingsRestorationService _settingsRestorationService;
    private readonly IRemovePriceCurveBindingsService _removePriceCurveBindingsService;
    private readonly ISchedulerProvider _schedulerProvider;

    private readonly ILogger _log;

    /// <summary>
    /// Holds the subscriptions of one price-curve session. SubscribePriceCurves creates it, and
    /// OnClearBindings disposes it and sets it to null. That is why the Spreadsheet watch added in
    /// OnPriceCurvesLoaded ends on a clear.
    /// </summary>
    private CompositeDisposable _priceCurvesDisposables;

    /// <summary>
    /// The four service fields from here to _clipboard stay null until Initialize assigns them, so
    /// no command may run before Initialize.
    /// </summary>
    private ITenorPriceRowDataSource _dataSource;
    private IScratchPadFormatSettingsService _formatSettingsService;
    private IScratchPadPriceCurvesService _priceCurvesService;
    private IScratchPadClipboard _clipboard;
    /// <summary>
    /// Mirrors the clipboard's HasPrices stream and is the only input to ImportPriceGridCommand's
    /// can-execute check.
    /// </summary>
    private bool _canImportPrices;

    /// <summary>
    /// Used to tag log lines and as the page key for every cache and settings call.
    /// </summary>
    private int _pageNumber;

    public ScratchPadViewModel ViewModel { get; } = new ScratchPadViewModel();

    public ScratchPadController(
        IScratchPadBindingsCache bindingsCache,
        IScratchPadSettingsRestorationService settingsRestorationService,
        IRemovePriceCurveBindingsService removePriceCurveBindingsService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        // The logger is named after the runtime type of this controller.
        _log = loggerFactory.Create(GetType().Name);

        _bindingsCache = bindingsCache;
        _settingsRestorationService = settingsRestorationService;
        _removePriceCurveBindingsService = removePriceCurveBindingsService;
        _schedulerProvider = schedulerProvider;

        // Only this command is not wrapped in ExecuteTryCatch. Setting Spreadsheet here is what
        // the watch in OnPriceCurvesLoaded reacts to when it starts autosave.
        ViewModel.OnLoadedCommand = new(value => ViewModel.Spreadsheet = value);

        // Import can only run while _canImportPrices is true. OnClipboardHasPrices refreshes this
        // check each time the clipboard state changes.
        ViewModel.ImportPriceGridCommand = new(args => ExecuteTryCatch(OnImportPriceGridCommand, args), _ => _canImportPrices);
        ViewModel.ClearContentsCommand = new(args => ExecuteTryCatch(OnClearContentsCommand, args));

        ViewModel.CellValueChangedCommand = new(args => ExecuteTryCatch(OnCellValueChangedCommand, args));
        ViewModel.CopyPasteCommand = new(args => ExecuteTryCatch(OnCopyPasteCommand, args));

        ViewModel.DragFillRangeCommand = new(args => ExecuteTryCatch(OnDragFillRangeCommand, args));
        ViewModel.InsertColumnsCommand = new(args => ExecuteTryCatch(OnInsertColumnsCommand, args));

        // Column removal comes in two steps. The pre step drops bindings inside the removed
        // columns. The post step then shifts the remaining bindings left.
        ViewModel.PreRemoveColumnsCommand = new(args => ExecuteTryCatch(OnPreRemoveColumnsCommand, args));
        ViewModel.PostRemoveColumnsCommand = new(args => ExecuteTryCatch(OnPostRemoveColumnsCommand, args));

        ViewModel.InsertRowsCommand = new(args => ExecuteTryCatch(OnInsertRowsCommand, args));
        ViewModel.RemoveRowsCommand = new(args => ExecuteTryCatch(OnRemoveRowsCommand, args));

        // The argument is an object. OnWorksheetRemovedCommand ignores anything that is not an
        // int.
        ViewModel.RemoveWorksheetCommand = new(value => ExecuteTryCatch(OnWorksheetRemovedCommand, value));
    }

    /// <summary>
    /// These services, down to MessageDialogService, are settable properties rather than
    /// constructor arguments, so they are null until assigned. MessageDialogService is also used
    /// inside ExecuteTryCatch's catch block.
    /// </summary>
    [Inject] public IImportPriceCellsService ImportPriceCellsService { get; set; }

    [Inject] public IImportTenorCellsService ImportTenorCellsService { get; set; }

    [Inject] public IPasteImportPriceCellsService PasteImportPriceCellsService { get; set; }

    [Inject] public IPasteExtendTenorsService PasteExtendTenorsService { get; set; }

    [Inject] public IColumnShiftService ColumnShiftService { get; set; }

    [Inject] public IInsertRowsService InsertRowsService { get; set; }

    [Inject] public IRemoveRowsService RemoveRowsService { get; set; }

    [Inject] public IMergeColumnCellRangesService MergeColumnCellRangesService { get; set; }

    [Inject] public IClearBindingsService ClearBindingsService { get; set; }

    [Inject] public IRemoveColumnsBindingUpdateService RemoveColumnsBindingUpdateService { get; set; }

    [Inject] public IWorksheetBindingUpdateService WorksheetBindingUpdateService { get; set; }

    [Inject] public IWorksheetClearCellsUpdateService WorksheetClearCellsUpdateService { get; set; }

    [Inject] public IScratchPadMessageDialogService MessageDialogService { get; set; }

    /// <summary>
    /// Stores the page-specific services, then sets up three subscriptions, all owned by
    /// _disposables and ended by Dispose.
    /// </summary>
    public void Initialize(
        int pageNumber,
        ITenorPriceRowDataSource dataSource,
        IScratchPadFormatSettingsService formatSettingsService,
        IScratchPadPriceCurvesService priceCurvesService,
        IScratchPadClipboard clipboard)
    {
        LogInfo($"Initialize [{pageNumber}]");

        _pageNumber = pageNumber;
        _dataSource = dataSource;
        _priceCurvesService = priceCurvesService;
        _formatSettingsService = formatSettingsService;
        _clipboard = clipboard;

        // The format settings service is bound to the page before anything can call HasSettings,
        // SettingsPath or StartAutoSave on it.
        _formatSettingsService.Initialize(_pageNumber);

        // The spreadsheet is disabled for as long as the price curves service reports that it is
        // loading.
        _priceCurvesService.IsLoading
            .Subscribe(isLoading => ViewModel.IsEnabled = !isLoading)
            .AddTo(_disposables);

        // Only the first true value counts, so the flag going false and then true again does not
        // rerun the setup. It is observed on the dispatcher because the setup changes the view
        // model.
        _bindingsCache.DashboardSettingsReader().DashboardSettingsLoaded
            .Where(value => value)
            .Take(1)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => OnDashboardSettingsLoaded())
            .AddTo(_disposables);

        _clipboard.HasPrices
            .Subscribe(OnClipboardHasPrices)
            .AddTo(_disposables);
    }

    /// <summary>
    /// Clear and restore are wired only after settings are loaded. A clear tears down the curve
    /// session. A restore starts a new one, so the next non-null curve set is again handled as a
    /// first load.
    /// </summary>
    private void OnDashboardSettingsLoaded()
    {
        _priceCurvesService.ClearBindings
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => OnClearBindings())
            .AddTo(_disposables);

        _priceCurvesService.RestoreBindings
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => SubscribePriceCurves())
            .AddTo(_disposables);

        // The first curve session starts right away rather than waiting for a restore signal.
        SubscribePriceCurves();
    }

    /// <summary>
    /// Both subscriptions share one observable with nulls filtered out, so a null value never
    /// counts as the first. The first real set goes to OnPriceCurvesLoaded and each later one goes
    /// to OnPriceCurvesUpdate.
    /// </summary>
    private void SubscribePriceCurves()
    {
        _priceCurvesDisposables = new();

        var priceCurvesObservable = _priceCurvesService.PriceCurves
            .Where(curves => curves != null);

        //Restore or Initialize after Dashboard Settings are loaded, and Price Curves have been captured
        priceCurvesObservable.Take(1)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values => this.ExecuteTryCatch(OnPriceCurvesLoaded, values))
            .AddTo(_priceCurvesDisposables);

        priceCurvesObservable.Skip(1)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values => this.ExecuteTryCatch(OnPriceCurvesUpdate, values))
            .AddTo(_priceCurvesDisposables);
    }

    /// <summary>
    /// Ends the current curve session and stops the autosave started by OnSpreadsheetLoaded. The
    /// document path and all worksheet bindings are then cleared in the view model. Autosave starts
    /// again only when a new session's first load re-subscribes to Spreadsheet.
    /// </summary>
    private void OnClearBindings()
    {
        _priceCurvesDisposables?.Dispose();
        _priceCurvesDisposables = null;

        _formatSettingsService.StopAutoSave();

        ViewModel.DocumentSourcePath = null;
        ViewModel.WorksheetDataBindingsUpdate = new(WorksheetDataBindingsUpdateAction.Clear);
    }

    /// <summary>
    /// Restores a page after settings and curves are both available. It points the document at
    /// saved format settings if any exist, then starts autosave once a spreadsheet exists. Finally
    /// it rebuilds bindings from the saved worksheet settings.
    /// </summary>
    private void OnPriceCurvesLoaded(Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurves)
    {
        LogInfo($"ScratchPad : OnPriceCurvesLoaded [{_pageNumber}]");

        if(_formatSettingsService.HasSettings())
        {
            LogInfo($"ScratchPad :OnPriceCurvesLoaded [{_pageNumber}] : DocumentSourcePath = {_formatSettingsService.SettingsPath}");
            ViewModel.DocumentSourcePath = _formatSettingsService.SettingsPath;
        }

        // StartWith(ViewModel) checks the current Spreadsheet at once. So autosave starts
        // immediately if OnLoadedCommand has already run; otherwise it waits for that property to
        // change. This runs before the early return below, so pages with no saved worksheets still
        // autosave.
        ViewModel
            .ObservePropertyChanged(vm => vm.Spreadsheet)
            .StartWith(ViewModel)
            .Where(vm => vm.Spreadsheet != null)
            .Select(vm => vm.Spreadsheet)
            .Subscribe(OnSpreadsheetLoaded)
            .AddTo(_priceCurvesDisposables);

        var settings = _bindingsCache.DashboardSettingsReader().GetDashboardSettingsForPage(_pageNumber);
        // With no saved worksheets there is nothing to restore; the cache and the view model
        // bindings are left as they are.
        if(settings.ScratchPadSettings.WorksheetSettingsList.Count == 0) { return; }

        // Matches saved cell locations against the live curves, giving price cells grouped by
        // worksheet id and then by cell point.
        var priceCellsByWorksheetLocations = _settingsRestorationService.GetPriceCellsFromSettings(settings.ScratchPadSettings, priceCurves);

        // The cache is restored in one call before the per-worksheet view model updates are
        // pushed.
        _bindingsCache.RestoreBindingsCacheAndDashboardSettings(_pageNumber, priceCellsByWorksheetLocations);

        foreach((int worksheetId, Dictionary<CellPoint, IList<TenorPriceCell>> priceCellsByCellPoint) in priceCellsByWorksheetLocations)
        {
            Dictionary<CellPoint, BindingList<PriceValue>> bindingValuesByCellPoint = CreateWorksheetBindings(priceCellsByCellPoint);
            // Each worksheet gets its own Update, carrying one BindingList of prices per bound
            // cell point.
            ViewModel.WorksheetDataBindingsUpdate = new(WorksheetDataBindingsUpdateAction.Update, worksheetId, bindingValuesByCellPoint, null);
        }
    }

    private void OnSpreadsheetLoaded(object spreadsheet)
    {
        LogInfo($"ScratchPad : OnSpreadsheetLoaded [{_pageNumber}]");

        // Saves the format settings every five seconds on the dispatcher until StopAutoSave or
        // Dispose.
        _formatSettingsService.StartAutoSave(spreadsheet, _schedulerProvider.Dispatcher, TimeSpan.FromSeconds(5));
    }

    /// <summary>
    /// Runs for every curve set after the first. It passes the ids of the curves now present,
    /// together with each worksheet's bound cells, to the removal service. Worksheets for which the
    /// service yields no update are skipped. Nothing happens if the view model has no worksheet
    /// bindings yet.
    /// </summary>
    private void OnPriceCurvesUpdate(Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurves)
    {
        LogInfo($"OnPriceCurvesUpdate [{_pageNumber}]");

        var priceCurveIds = priceCurves.Select(kvp => kvp.Key.Id).ToList();
        if(ViewModel.WorksheetDataBindings == null) { return; }

        foreach((int worksheetId, List<WorksheetDataBinding> worksheetDataBindings) in ViewModel.WorksheetDataBindings)
        {
            Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(worksheetId);

            if(!_removePriceCurveBindingsService.TryGetRemovePriceCurveBindingUpdate(priceCurveIds, boundPriceCells, out PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate)) { continue; }

            // The view model is updated first and the cache second, using the same update. Every
            // handler below follows this order.
            ApplySpreadsheetBindings(priceCellRangeBindingsUpdate, worksheetId, worksheetDataBindings);
            _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, worksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
        }
    }

    private void OnClipboardHasPrices(bool value)
    {
        _canImportPrices = value;
        ViewModel.ImportPriceGridCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// A clipboard holding headers only, with no prices and no tenors, just writes the headers. Any
    /// other mix goes through ImportPricesAndTenors.
    /// </summary>
    private void OnImportPriceGridCommand(ImportPriceGridArgs args)
    {
        LogInfo($"OnImportPricesCommand : WorksheetId [{args.WorksheetId}], " +
                $"ImportTarget [TopLeft ({args.ImportTarget.LeftColumnIndex},{args.ImportTarget.TopRowIndex}), " +
                $"BottomRight ({args.ImportTarget.RightColumnIndex},{args.ImportTarget.BottomRowIndex})]");

        IList<string> clipboardHeaders = _clipboard.GetClipboardHeaders();
        IList<List<TenorPriceCell>> clipboardPrices = _clipboard.GetClipboardPrices();
        IList<ITenor> clipboardTenors = _clipboard.GetClipboardTenors();

        if(Any(clipboardHeaders) && !Any(clipboardPrices) && !Any(clipboardTenors))
        {
            ImportHeaders(args.WorksheetId, args.ImportTarget, args.WorksheetDataBindings, clipboardHeaders.ToList());
        }
        else
        {
            ImportPricesAndTenors(args.WorksheetId, args.ImportTarget, args.WorksheetDataBindings, clipboardHeaders, clipboardPrices, clipboardTenors);
        }
    }

    private void ImportHeaders(int worksheetId, CellRange importTarget, IEnumerable<WorksheetDataBinding> worksheetDataBindings, List<string> headers)
    {
        var topLeft = new CellPoint(importTarget.LeftColumnIndex, importTarget.TopRowIndex);
        // The cleared span runs along the top row only. A one-column target at column 2 with 3
        // headers clears bindings in columns 2 to 4.
        var bottomRight = new CellPoint(importTarget.LeftColumnIndex + headers.Count - 1, importTarget.TopRowIndex);

        // Only reached when headers is non-empty, so bottomRight is never left of topLeft.
        RemovePriceCellBindings(worksheetId, topLeft, bottomRight, worksheetDataBindings);

        ViewModel.WorksheetHeadersUpdate = new(worksheetId, topLeft, headers);
    }

    /// <summary>
    /// Lays out a pasted price grid. Tenors take the target's left column, headers take the top
    /// row, and prices start where the two meet. Both binding updates are built from one cache
    /// snapshot and then combined. For example, with headers and tenors and a target top-left at
    /// column 3, row 5: headers go at (4,5), tenors start at (3,6) and prices start at (4,5).
    /// Without tenors, both headers and prices start at (3,5).
    /// </summary>
    private void ImportPricesAndTenors(
        int worksheetId,
        CellRange importTarget,
        IEnumerable<WorksheetDataBinding> worksheetDataBindings,
        IList<string> clipboardHeaders,
        IList<List<TenorPriceCell>> clipboardPrices,
        IList<ITenor> clipboardTenors)
    {
        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(worksheetId);

        PriceCellRangeBindingsUpdate priceBindingsUpdate = null;
        PriceCellRangeBindingsUpdate tenorBindingsUpdate = null;
        WorksheetTenorsUpdate tenorsUpdate = null;
        WorksheetHeadersUpdate headersUpdate = null;

        // CellPoint takes the column first, then the row, so tenors shift prices one column right.
        var pricesStartLocation = Any(clipboardTenors)
            ? new(importTarget.LeftColumnIndex + 1, importTarget.TopRowIndex)
            : new CellPoint(importTarget.LeftColumnIndex, importTarget.TopRowIndex);

        if(Any(clipboardHeaders))
        {
            headersUpdate = new(worksheetId, pricesStartLocation, clipboardHeaders.ToList());
        }

        if(Any(clipboardTenors))
        {
            // When there are headers, tenors start one row lower so they line up with the price
            // rows under the header row.
            var tenorsStartLocation = Any(clipboardHeaders)
                ? new CellPoint(importTarget.LeftColumnIndex, importTarget.TopRowIndex + 1)
                : new CellPoint(importTarget.LeftColumnIndex, importTarget.TopRowIndex);

            tenorsUpdate = ImportTenorCellsService.GetTenorsUpdate(worksheetId, tenorsStartLocation, clipboardTenors);
            // Tenor cells replace any bindings in the columns they are written into, worked out
            // against the same snapshot as the prices.
            tenorBindingsUpdate = GetTenorRangeBindingsUpdate(tenorsUpdate, cells);
        }

        // Price bindings are built even when only headers are present; the true flag tells the
        // service that the first row is a header row.
        if(Any(clipboardPrices) || Any(clipboardHeaders))
        {
            priceBindingsUpdate = ImportPriceCellsService.GetImportBindingsUpdate(pricesStartLocation, Any(clipboardHeaders), clipboardPrices, cells);
        }

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate = Combine(priceBindingsUpdate, tenorBindingsUpdate);
        // Bindings are applied before headers and tenors are written, and only when the combined
        // update adds or removes something.
        if(Any(priceCellRangeBindingsUpdate))
        {
            ApplySpreadsheetBindings(priceCellRangeBindingsUpdate, worksheetId, worksheetDataBindings);
            _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, worksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
        }

        if(headersUpdate != null)
        {
            ViewModel.WorksheetHeadersUpdate = headersUpdate;
        }

        if(tenorsUpdate != null)
        {
            ViewModel.WorksheetTenorsUpdate = tenorsUpdate;
        }
    }

    private void OnDragFillRangeCommand(DragFillRangeArgs args)
    {
        LogInfo($"OnDragFillRangeCommand : WorksheetId [{args.WorksheetId}], " +
                $"SourceArea [TopLeft ({args.SourceArea.LeftColumnIndex},{args.SourceArea.TopRowIndex}), " +
                $"BottomRight ({args.SourceArea.RightColumnIndex},{args.SourceArea.BottomRowIndex})], " +
                $"TargetArea [TopLeft ({args.TargetArea.LeftColumnIndex},{args.TargetArea.TopRowIndex}), " +
                $"BottomRight ({args.TargetArea.RightColumnIndex},{args.TargetArea.BottomRowIndex})] ");

        UpdateTargetFromSourceArea(args.WorksheetId, args.SourceArea, args.TargetArea, args.WorksheetDataBindings);
    }

    private void OnCopyPasteCommand(CopyPasteArgs args)
    {
        LogInfo($"OnCopyPasteCommand : WorksheetId [{args.WorksheetId}], " +
                $"CopyArea [TopLeft ({args.CopyArea.LeftColumnIndex},{args.CopyArea.TopRowIndex}), " +
                $"BottomRight ({args.CopyArea.RightColumnIndex},{args.CopyArea.BottomRowIndex})], " +
                $"PasteArea [TopLeft ({args.PasteArea.LeftColumnIndex},{args.PasteArea.TopRowIndex}), " +
                $"BottomRight ({args.PasteArea.RightColumnIndex},{args.PasteArea.BottomRowIndex})] ");

        UpdateTargetFromSourceArea(args.WorksheetId, args.CopyArea, args.PasteArea, args.WorksheetDataBindings);
    }

    /// <summary>
    /// Shared by drag fill and copy-paste. It extends tenors from source to target, builds new
    /// price cells for the target from the source bindings and the data source's current rows, and
    /// clears target cells left unbound. All three parts are computed from one cache snapshot
    /// before anything is applied.
    /// </summary>
    private void UpdateTargetFromSourceArea(
        int worksheetId,
        CellRange sourceArea,
        CellRange targetArea,
        IEnumerable<WorksheetDataBinding> worksheetDataBindings)
    {
        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(worksheetId);

        PriceCellRangeBindingsUpdate tenorBindingsUpdate = null;

        // The tenor update may be null or empty; Any treats both as empty, so no tenor bindings
        // are computed in that case.
        WorksheetTenorsUpdate tenorsUpdate = PasteExtendTenorsService.GetTenorsUpdate(worksheetId, sourceArea, targetArea);
        if(Any(tenorsUpdate?.TenorCellRanges))
        {
            tenorBindingsUpdate = GetTenorRangeBindingsUpdate(tenorsUpdate, cells);
        }

        List<IList<TenorPriceCell>> newPriceCells = PasteImportPriceCellsService.GetImportPriceCells(
            sourceArea, targetArea, cells, _dataSource.Items().ToList());

        var start = new CellPoint(targetArea.LeftColumnIndex, targetArea.TopRowIndex);
        // The new cells are placed from the target's top-left corner, and false means there is no
        // header row.
        var priceBindingsUpdate = ImportPriceCellsService.GetImportBindingsUpdate(start, false, newPriceCells, cells);

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate = Combine(priceBindingsUpdate, tenorBindingsUpdate);

        // Computed before any update is applied. It takes the target's row span and the locations
        // about to be bound, so it is based on the combined adds rather than the cache.
        WorksheetClearCellsUpdate worksheetClearCellsUpdate = WorksheetClearCellsUpdateService
            .GetWorksheetClearCellsUpdate(worksheetId, targetArea.TopRowIndex, targetArea.BottomRowIndex, priceCellRangeBindingsUpdate.CellRangesToAdd);

        if(Any(priceCellRangeBindingsUpdate))
        {
            ApplySpreadsheetBindings(priceCellRangeBindingsUpdate, worksheetId, worksheetDataBindings);
            _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, worksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
        }

        // The view model is updated in a fixed order: bindings first, then tenors, then cell
        // clears.
        if(Any(tenorsUpdate?.TenorCellRanges))
        {
            ViewModel.WorksheetTenorsUpdate = tenorsUpdate;
        }

        if(Any(worksheetClearCellsUpdate.CellRangesToClear))
        {
            ViewModel.WorksheetClearCellsUpdate = worksheetClearCellsUpdate;
        }
    }

    /// <summary>
    /// For each column range in the tenor update, asks the clear service what must change in that
    /// column's top-to-bottom span. The removals and re-adds are gathered into one update.
    /// Dictionary.Add throws if two ranges yield the same location; ExecuteTryCatch catches that.
    /// </summary>
    private PriceCellRangeBindingsUpdate GetTenorRangeBindingsUpdate(WorksheetTenorsUpdate tenorsUpdate, Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges)
    {
        var tenorCellsToRemove = new List<CellPoint>();
        Dictionary<CellPoint, IList<TenorPriceCell>> tenorCellsToAdd = new();

        foreach(ColumnCellRange columnCellRange in tenorsUpdate.TenorCellRanges.Keys)
        {
            PriceCellRangeBindingsUpdate bindingsUpdate = ClearBindingsService
                .GetClearBindingsUpdate(columnCellRange.CellPointTop(), columnCellRange.CellPointBottom(), boundPriceCellRanges);

            tenorCellsToRemove.AddRange(bindingsUpdate.CellRangesToRemove);

            foreach((CellPoint location, IList<TenorPriceCell> tenorPriceCell) in bindingsUpdate.CellRangesToAdd)
            {
                tenorCellsToAdd.Add(location, tenorPriceCell);
            }
        }

        return new(tenorCellsToAdd, tenorCellsToRemove);
    }

    private void OnInsertColumnsCommand(InsertColumnsArgs args)
    {
        LogInfo($"OnInsertColumnsCommand : WorksheetId [{args.WorksheetId}], " +
                $"LeftColumn [{args.LeftColumnIndex}], RightColumn [{args.RightColumnIndex}]");

        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCells(args.WorksheetId);

        // The range is inclusive; columns 2 to 4 give a count of 3. The post-remove handler passes
        // the negative of the same count.
        var columnCount = args.RightColumnIndex - args.LeftColumnIndex + 1;

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate =
            ColumnShiftService.GetShiftedColumnsBindingsUpdate(args.LeftColumnIndex, columnCount, cells);

        // Only the cache and settings change here; the view model gets no binding update. The
        // update is written even when it is empty.
        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
    }

    private void OnPreRemoveColumnsCommand(PreRemoveColumnsArgs args)
    {
        LogInfo($"OnPreRemoveColumnsCommand : WorksheetId [{args.WorksheetId}], " +
                $"LeftColumn [{args.LeftColumnIndex}], RightColumn [{args.RightColumnIndex}]");

        // A worksheet with no view model bindings returns early, leaving the cache untouched for
        // these columns.
        if(!args.WorksheetDataBindings.Any())
        {
            return;
        }

        ViewModel.WorksheetDataBindingsUpdate = RemoveColumnsBindingUpdateService.GetRemoveColumnsBindingUpdate(args);

        // Cache entries whose column lies in the inclusive removed range are dropped with an empty
        // add set. This happens before the post step shifts what remains left by the removed
        // count.
        List<CellPoint> locations = _bindingsCache.LookupReader()
            .GetWorksheetBoundPriceCells(args.WorksheetId)
            .Where(kvp => kvp.Key.ColumnIndex >= args.LeftColumnIndex && kvp.Key.ColumnIndex <= args.RightColumnIndex)
            .Select(kvp => kvp.Key)
            .ToList();

        if(!locations.Any())
        {
            return;
        }

        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, new Dictionary<CellPoint, IList<TenorPriceCell>>(), locations);
    }

    private void OnPostRemoveColumnsCommand(PostRemoveColumnsArgs args)
    {
        LogInfo($"OnPostRemoveColumnsCommand : WorksheetId [{args.WorksheetId}], " +
                $"LeftColumn [{args.LeftColumnIndex}], RightColumn [{args.RightColumnIndex}]");

        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCells(args.WorksheetId);

        var columnCount = args.RightColumnIndex - args.LeftColumnIndex + 1;

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate =
            ColumnShiftService.GetShiftedColumnsBindingsUpdate(args.LeftColumnIndex, -columnCount, cells);

        // An empty shift is skipped rather than written to the cache.
        if(!Any(priceCellRangeBindingsUpdate))
        {
            return;
        }

        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
    }

    /// <summary>
    /// Builds two updates from one snapshot: bindings shifted by the inserted rows, and ranges
    /// split by them. Only the split update goes to the view model. The cache receives both
    /// combined.
    /// </summary>
    private void OnInsertRowsCommand(InsertRowsArgs args)
    {
        LogInfo($"OnInsertRowsCommand : WorksheetId [{args.WorksheetId}], " +
                $"TopRow [{args.TopRowIndex}], BottomRow [{args.BottomRowIndex}]");

        var boundCells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(args.WorksheetId);

        PriceCellRangeBindingsUpdate shiftedBoundCellsUpdate =
            InsertRowsService.GetShiftedBoundPriceCells(args.TopRowIndex, args.BottomRowIndex, boundCells);

        PriceCellRangeBindingsUpdate splitRangePriceCellsUpdate =
            InsertRowsService.GetSplitRangeBoundPriceCells(args.TopRowIndex, args.BottomRowIndex, boundCells);

        if(Any(splitRangePriceCellsUpdate))
        {
            ApplySpreadsheetBindings(splitRangePriceCellsUpdate, args.WorksheetId, args.WorksheetDataBindings);
        }

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate = Combine(shiftedBoundCellsUpdate, splitRangePriceCellsUpdate);

        if(!Any(priceCellRangeBindingsUpdate))
        {
            return;
        }

        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
    }

    /// <summary>
    /// Works in two cache writes. First the shifted or modified ranges are stored, and the cache
    /// returns the resulting ranges. Then ranges that now meet at the removal's top row are merged.
    /// Only the merge reaches the view model.
    /// </summary>
    private void OnRemoveRowsCommand(RemoveRowsArgs args)
    {
        LogInfo($"OnRemoveRowsCommand : WorksheetId [{args.WorksheetId}]," +
                $" TopRowIndex [{args.TopRowIndex}]," +
                $" BottomRowIndex [{args.BottomRowIndex}]");

        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(args.WorksheetId);

        PriceCellRangeBindingsUpdate shiftedOrModifiedCells =
            RemoveRowsService.GetShiftedOrModifiedPriceCells(args.TopRowIndex, args.BottomRowIndex, cells);

        Dictionary<ColumnCellRange, IList<TenorPriceCell>> updatedCells = _bindingsCache
            .UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, shiftedOrModifiedCells.CellRangesToAdd, shiftedOrModifiedCells.CellRangesToRemove);

        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate =
            MergeColumnCellRangesService.MergeAdjacentColumnCellRanges(args.TopRowIndex, updatedCells);

        if(!Any(priceCellRangeBindingsUpdate))
        {
            return;
        }

        ApplySpreadsheetBindings(priceCellRangeBindingsUpdate, args.WorksheetId, args.WorksheetDataBindings);
        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, args.WorksheetId, priceCellRangeBindingsUpdate.CellRangesToAdd, priceCellRangeBindingsUpdate.CellRangesToRemove);
    }

    private void OnClearContentsCommand(ClearContentsArgs args)
    {
        LogInfo($"OnClearContentsCommand : WorksheetId [{args.WorksheetId}], " +
                $"ClearSelection [TopLeft ({args.ClearSelection.LeftColumnIndex},{args.ClearSelection.TopRowIndex}), " +
                $"[BottomRight ({args.ClearSelection.RightColumnIndex},{args.ClearSelection.BottomRowIndex})]");

        // Clearing a selection removes every binding inside it, using the selection's corners as
        // the span.
        RemovePriceCellBindings(args.WorksheetId, args.ClearSelection.TopLeft(), args.ClearSelection.BottomRight(), args.WorksheetDataBindings);
    }

    private void OnCellValueChangedCommand(CellEndEditArgs args)
    {
        LogInfo($"OnCellValueChangedCommand {args.WorksheetId} : Column [{args.ColumnIndex}] , Row [{args.RowIndex}]");

        // Typing into a cell drops that cell's binding; the span is that single cell.
        var location = new CellPoint(args.ColumnIndex, args.RowIndex);

        RemovePriceCellBindings(args.WorksheetId, location, location, args.WorksheetDataBindings);
    }

    private void OnWorksheetRemovedCommand(object value)
    {
        if(value is not int worksheetId) { return; }

        LogInfo($"Worksheet Removed [{worksheetId}]");
        // A removed worksheet's bindings are dropped from the page's cache and settings.
        _bindingsCache.RemoveWorksheet(_pageNumber, worksheetId);
    }

    /// <summary>
    /// Any exception is logged with its message only and reported with a generic error dialog, and
    /// is not rethrown. Changes made before the throw stay in place, for example a view model
    /// update whose cache write failed.
    /// </summary>
    private void ExecuteTryCatch<T>(Action<T> action, T args)
    {
        try
        {
            action.Invoke(args);
        }
        catch(Exception e)
        {
            _log.Error("Failed Command Execution : " + e.Message);
            MessageDialogService.ShowMessageDialog("Failed to Update Scratch Pad", MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Unlike the import paths, this applies the update to the view model and cache without first
    /// checking that it is non-empty.
    /// </summary>
    private void RemovePriceCellBindings(int worksheetId, CellPoint topLeft, CellPoint bottomRight, IEnumerable<WorksheetDataBinding> worksheetDataBindings)
    {
        var cells = _bindingsCache.LookupReader().GetWorksheetBoundPriceCellsByColumnCellRange(worksheetId);

        PriceCellRangeBindingsUpdate bindingsUpdate = ClearBindingsService.GetClearBindingsUpdate(topLeft, bottomRight, cells);

        ApplySpreadsheetBindings(bindingsUpdate, worksheetId, worksheetDataBindings);
        _bindingsCache.UpdateBindingsCacheAndDashboardSettings(_pageNumber, worksheetId, bindingsUpdate.CellRangesToAdd, bindingsUpdate.CellRangesToRemove);
    }

    private void ApplySpreadsheetBindings(PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate, int worksheetId, IEnumerable<WorksheetDataBinding> worksheetDataBindings)
    {
        LogInfo("ApplySpreadsheetBindings");

        // The service turns the cell-range update into a worksheet update, using the caller's
        // current worksheet bindings as the base.
        ViewModel.WorksheetDataBindingsUpdate = WorksheetBindingUpdateService.GetWorksheetBindingUpdate(worksheetId, priceCellRangeBindingsUpdate, worksheetDataBindings);
    }

    /// <summary>
    /// A null update, or one with no adds and no removes, counts as empty.
    /// </summary>
    private static bool Any(PriceCellRangeBindingsUpdate update)
    {
        return update != null && (update.CellRangesToAdd.Any() || update.CellRangesToRemove.Any());
    }

    private static bool Any<T>(IEnumerable<T> collection)
    {
        // A null collection counts as empty.
        return collection?.Any() == true;
    }

    /// <summary>
    /// If one update is null, the other is returned as is, and two nulls give null. Otherwise
    /// removals are joined and sorted ascending with CellPointComparer. Adds are merged, and a
    /// location present in both makes Dictionary.Add throw.
    /// </summary>
    private static PriceCellRangeBindingsUpdate Combine(PriceCellRangeBindingsUpdate priceBindingsUpdate, PriceCellRangeBindingsUpdate tenorBindingsUpdate)
    {
        if(priceBindingsUpdate == null)
        {
            return tenorBindingsUpdate;
        }

        if(tenorBindingsUpdate == null)
        {
            return priceBindingsUpdate;
        }

        var cellRangesToRemove = new List<CellPoint>(priceBindingsUpdate.CellRangesToRemove);
        cellRangesToRemove.AddRange(tenorBindingsUpdate.CellRangesToRemove);

        var cellRangesToRemoveAsc = cellRangesToRemove.OrderBy(cp => cp, new CellPointComparer()).ToList();

        var cellRangesToAdd = new Dictionary<CellPoint, IList<TenorPriceCell>>(priceBindingsUpdate.CellRangesToAdd);
        foreach((CellPoint location, IList<TenorPriceCell> priceCells) in tenorBindingsUpdate.CellRangesToAdd)
        {
            cellRangesToAdd.Add(location, priceCells);
        }

        return new(cellRangesToAdd, cellRangesToRemoveAsc);
    }

    /// <summary>
    /// Converts each cell point's price cells into a BindingList of their values, in the same
    /// order. An empty list gives an empty BindingList.
    /// </summary>
    private static Dictionary<CellPoint, BindingList<PriceValue>> CreateWorksheetBindings(Dictionary<CellPoint, IList<TenorPriceCell>> priceCells)
    {
        var bindingValuesByCellPoint = new Dictionary<CellPoint, BindingList<PriceValue>>();

        foreach((CellPoint cellPoint, IList<TenorPriceCell> priceCell) in priceCells)
        {
            List<PriceValue> prices = priceCell.Select(pc => pc.Value).ToList();
            bindingValuesByCellPoint.Add(cellPoint, new(prices));
        }

        return bindingValuesByCellPoint;
    }

    private void LogInfo(string message)
    {
        _log.Info(message);
    }

    /// <summary>
    /// The finalizer calls Dispose(false), which only sets _disposed and releases nothing.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~ScratchPadController() { Dispose(false); }

    #region IDisposable

    public void Dispose()
    {
        // Finalization is suppressed before cleanup, so the finalizer never runs after an explicit
        // Dispose.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private bool _disposed;

    /// <summary>
    /// A field initializer, so it exists before the constructor body runs and before Initialize
    /// adds subscriptions to it.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();

    /// <summary>
    /// Repeated calls return early. Cleanup disposes the format settings service, which stops
    /// autosave, and then the Initialize subscriptions and any current curve session.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if(_disposed)
        {
            return;
        }

        if(disposing)
        {
            _formatSettingsService.Dispose();
            _disposables.Dispose();
            _priceCurvesDisposables?.Dispose();
        }

        _disposed = true;
    }

    #endregion IDisposable
}
