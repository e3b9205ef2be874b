/*
 * Runs one dashboard page's price grid view model. Load events trigger either a full reload or a
 * reconnect. A full reload passes through PrepareGridRefresh, RefreshPriceGrid,
 * OnPriceGridRefresh, BindAll, OnGridBindingsComplete and ShowPriceGrid, restoring saved page
 * settings along the way. The constructor wires the commands, the timestamp and the throttled
 * market filter. Initialize must run after the Inject properties are set and before any load
 * event, because it supplies the data source, the scratch pad services and the command service.
 * Each SerialDisposable holds only the latest pending operation of its kind, so starting a new one
 * drops the callbacks of the one it replaces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services;
using Jalrenor.Gui.PriceGrid.Services.Clipboard;
using Jalrenor.Gui.PriceGrid.Services.Command;
using Jalrenor.Gui.PriceGrid.Services.Common;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Services.GridBuilder;
using Jalrenor.Gui.PriceGrid.Services.GridSettings;
using Jalrenor.Gui.PriceGrid.Services.GridSummary;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.PriceGrid.Controllers
{
    internal sealed class PriceGridViewModelController : IPriceGridViewModelController
    {
        private readonly IPriceGridService _priceGridService;
        private readonly IPriceGridBindingsService _priceGridBindingsService;
        private readonly ILivePriceGridUpdateService _livePriceGridUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        /// <summary>
        /// Passed to both the refresh and the reconnect scheduling calls as their time limit.
        /// </summary>
        private readonly TimeSpan _priceGridTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Fallback width handed to the restoration service and the column width service for
        /// columns without a saved width.
        /// </summary>
        private const int DefaultColumnWidth = 110;

        /// <summary>
        /// Null until Initialize runs, so load handlers, commands and exports all depend on
        /// Initialize having been called first.
        /// </summary>
        private ITenorPriceRowDataSource _dataSource;
        private IRemovePriceBandService _removePriceBandService;
        private IScratchPadPriceCurvesService _scratchPadPriceCurvesService;
        private IScratchPadClipboard _scratchPadClipboard;
        /// <summary>
        /// Last filter actually applied; OnMarketsFilterText compares against it case-insensitively
        /// to skip repeats, and PrepareGridRefresh resets it to null.
        /// </summary>
        private string _previousFilterText;

        /// <summary>
        /// Makes Dispose idempotent; a second call returns at once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Holds the subscriptions that live as long as the controller (timestamp, filter throttle,
        /// load stream); they are disposed together in Dispose.
        /// </summary>
        private readonly CompositeDisposable _disposables = new();
        /// <summary>
        /// Assigning a new subscription disposes the previous one, so a newer refresh replaces an
        /// older one still in flight. The same holds for bindings, reconnect and the filter timer
        /// below.
        /// </summary>
        private readonly SerialDisposable _refreshDisposable = new();
        private readonly SerialDisposable _gridBindingsDisposable = new();
        private readonly SerialDisposable _reconnectDisposable = new();
        private readonly SerialDisposable _filterTextDisposable = new();

        public PriceGridViewModel ViewModel { get; } = new();

        public PriceGridViewModelController(
            IPriceGridService priceGridService,
            ILivePriceGridUpdateService livePriceGridUpdateService,
            IPriceGridBindingsService priceGridBindingsService,
            IPriceGridToolBarController priceGridToolBarController,
            ITimestampService timestampService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            // The logger is named after the runtime class name.
            _log = loggerFactory.Create(GetType().Name);
            _priceGridService = priceGridService;
            _livePriceGridUpdateService = livePriceGridUpdateService;
            _priceGridBindingsService = priceGridBindingsService;
            _schedulerProvider = schedulerProvider;

            // The toolbar view model comes from the toolbar controller, and Dispose disposes it.
            ViewModel.ToolBar = priceGridToolBarController.ViewModel;
            ViewModel.RemovePriceBandCommand =
                new DelegateCommand<object>(OnRemovePriceBand);
            ViewModel.PastePriceCellsCommand =
                new DelegateCommand<PriceCellViewModel>(OnPastePriceCellsCommand);
            ViewModel.ExportPricesCommand = new DelegateCommand(OnExportPricesCommand);
            ViewModel.ExportPricesAndHeadersCommand =
                new DelegateCommand(OnExportPricesAndHeadersCommand);
            ViewModel.ExportHeadersCommand = new DelegateCommand(OnExportHeadersCommand);
            ViewModel.AddRowCommand = new DelegateCommand(OnAddRow);

            _log.Info("Connecting to JALRENOR Services...");
            // Busy stays on until the first load event arrives; OnPriceGridLoad turns it off
            // before dispatching on the reason.
            SetIsBusy(true, "Connecting to JALRENOR Services...");

            // Each timestamp is converted to UTC and formatted as month/day/year with 24-hour
            // time. The result is applied on the dispatcher because it sets a bound view model
            // property.
            timestampService.Timestamp
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(t => { ViewModel.Timestamp = $"UTC : {t.ToUniversalTime():MM/dd/yyyy HH:mm:ss}"; })
                .AddTo(_disposables);

            // The throttle fires only after MarketsFilterText has stopped changing for 300 ms; the
            // wait runs on the task pool. Filtering then runs on the dispatcher and reads the
            // toolbar's current text rather than the notified value.
            ViewModel.ToolBar.ObservePropertyChanged(tb => tb.MarketsFilterText)
                .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.TaskPool)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => { OnMarketsFilterText(ViewModel.ToolBar.MarketsFilterText); })
                .AddTo(_disposables);

            // Applies an empty filter at once, bypassing the throttle. It does not change the
            // toolbar's MarketsFilterText itself.
            ViewModel.ToolBar.ClearMarketsFilterCommand =
                new DelegateCommand(() => { OnMarketsFilterText(string.Empty); });
        }

        /// <summary>
        /// Runs only if Dispose was never called; Dispose(false) just marks the instance disposed
        /// and touches no managed resources.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~PriceGridViewModelController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Properties marked Inject are set after construction. They are used from Initialize
        /// onward and in Dispose, so a call before they are set would hit nulls.
        /// </summary>
        [Inject]
        public IBandHeaderInfoDataSourceService BandHeaderInfoDataSourceService { get; set; }

        [Inject]
        public IPriceGridCommandService PriceGridCommandService { get; set; }

        [Inject]
        public IPriceBandVisibleIndexService PriceBandVisibleIndexService { get; set; }

        [Inject]
        public IPriceGridSummaryService PriceGridSummaryService { get; set; }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; }

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

        [Inject]
        public IExportPriceCellsService ExportPriceCellsService { get; set; }

        [Inject]
        public IDashboardSettingsService DashboardSettingsService { get; set; }

        [Inject]
        public IPriceDirectionDisplayService PriceDirectionDisplayService { get; set; }

        [Inject]
        public IBandHeaderAlignmentService BandHeaderAlignmentService { get; set; }

        [Inject]
        public IPriceColumnWidthService PriceColumnWidthService { get; set; }

        [Inject]
        public IPriceGridSettingsRestorationService RestorationService { get; set; }

        [Inject]
        public IGridSummarySettingsRestorationService GridSummarySettingsRestorationService { get; set; }

        [Inject]
        public IPerformanceLogger PerformanceLogger { get; set; }

        /// <summary>
        /// Stores the page number, which keys the saved dashboard settings, and the per-page
        /// services. The command and summary services are prepared before the load stream
        /// subscription, so the first load finds them ready. Calling it twice would add a second
        /// load subscription.
        /// </summary>
        public void Initialize(
            int pageNumber,
            ITenorPriceRowDataSource dataSource,
            IRemovePriceBandService removePriceBandService,
            IScratchPadPriceCurvesService scratchPadPriceCurvesService,
            IScratchPadClipboard scratchPadClipboard,
            IObservable<PriceGridLoadArgs> priceGridLoad)
        {
            ViewModel.Model().PageNumber = pageNumber;
            _dataSource = dataSource;
            _log.Info($"Initializing - page [{pageNumber}]");


            _removePriceBandService = removePriceBandService;
            _scratchPadPriceCurvesService = scratchPadPriceCurvesService;
            _scratchPadClipboard = scratchPadClipboard;

            PriceGridCommandService.Initialize(ViewModel, _dataSource,
                BandHeaderInfoDataSourceService);

            // Attached before any load event so the summary service already tracks this view model
            // when bindings complete.
            PriceGridSummaryService.AttachPriceGrid(ViewModel);

            // The NotSet seed never reaches this controller; every other reason is handled on the
            // dispatcher.
            priceGridLoad
                .Where(args => args.Reason != PriceGridLoadReason.NotSet)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(OnPriceGridLoad)
                .AddTo(_disposables);
        }

        /// <summary>
        /// Busy is cleared first because the reconnect and reload paths each set their own busy
        /// text. FailedStartup leaves the grid untouched (busy off, grid not shown). Reconnected
        /// keeps the existing grid, and every other reason rebuilds it.
        /// </summary>
        private void OnPriceGridLoad(PriceGridLoadArgs args)
        {
            _log.Info($"OnPriceGridLoad [{ViewModel.Model().PageNumber}] - {args.Reason}");
            SetIsBusy(false);

            switch (args.Reason)
            {
                case PriceGridLoadReason.Reconnected:
                    OnReconnected(args.UserMarkets);
                    break;
                case PriceGridLoadReason.FailedStartup:
                    break;
                default:
                    OnUserMarketsFilter(args.UserMarkets, args.Reason);
                    break;
            }
        }

        /// <summary>
        /// Full reload: clear the current grid state, then schedule a rebuild for the given
        /// markets.
        /// </summary>
        private void OnUserMarketsFilter(
            IList<UserMarket> userMarkets,
            PriceGridLoadReason reason)
        {
            PrepareGridRefresh();
            RefreshPriceGrid(userMarkets, reason);
        }

        /// <summary>
        /// Keeps the existing rows and bands and only re-subscribes them. Monitors are disposed
        /// first so no live update arrives mid-reconnect, and scratch pad bindings are cleared
        /// until OnPriceGridReconnected restores them. The error path only clears busy and shows a
        /// dialog.
        /// </summary>
        private void OnReconnected(IList<UserMarket> userMarkets)
        {
            _log.Info($"[{ViewModel.Model().PageNumber}] - Reconnecting Curve Publisher...");
            SetIsBusy(true, "Reconnecting to Curve Publisher...");

            _scratchPadPriceCurvesService.UpdateIsLoading(true);
            _scratchPadPriceCurvesService.NotifyClearBindings();
            _livePriceGridUpdateService.DisposeMonitors();

            // The band infos are copied to lists at call time, and the current PriceCurveLookup is
            // reused rather than rebuilt.
            _reconnectDisposable.Disposable = _priceGridService
                .ScheduleReconnectPriceGrid(
                    userMarkets,
                    BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos().ToList(),
                    BandHeaderInfoDataSourceService.ManualPriceHeaderBandInfos().ToList(),
                    ViewModel.Model().PriceCurveLookup,
                    _priceGridTimeout)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(
                    _ => { OnPriceGridReconnected(); },
                    OnPriceGridReconnectError
                );
        }

        /// <summary>
        /// Readies the page for a rebuild: hides the grid and the add-row button, stops live
        /// monitors and empties the band header source and summary items. SummaryItems can be null
        /// before the first bind, hence the null check.
        /// </summary>
        private void PrepareGridRefresh()
        {
            PerformanceLogger.StartLog();
            PerformanceLogger.Log(_log, GetType().Name, "PrepareGridRefresh [START]");

            // Clearing the text goes through the 300 ms throttle, so OnMarketsFilterText runs
            // later, not inline. The previous filter is cleared too, so that later run finds no
            // change and does not filter the reloaded grid.
            ViewModel.ToolBar.MarketsFilterText = null;
            _previousFilterText = null;
            ViewModel.ShowGrid = false;
            ViewModel.ShowAddRowButton = false;
            SetIsBusy(true, "Loading Price Curves...");

            // Monitors are stopped before the band source is cleared so live prices do not update
            // bands that are being removed.
            _livePriceGridUpdateService.DisposeMonitors();

            _scratchPadPriceCurvesService.UpdateIsLoading(true);
            BandHeaderInfoDataSourceService.DataSource.Clear();
            ViewModel.SummaryItems?.Clear();

            PerformanceLogger.Log(_log, GetType().Name, "PrepareGridRefresh [END]");
        }

        /// <summary>
        /// Schedules the rebuild and routes its result to OnPriceGridRefresh with the same reason.
        /// The current rows are handed over, and curve reordering is requested only for a
        /// MonthEndRoll.
        /// </summary>
        private void RefreshPriceGrid(
            IList<UserMarket> userMarkets,
            PriceGridLoadReason reason)
        {
            PerformanceLogger.Log(_log, GetType().Name, "Schedule Price Grid Refresh..");

            // A null Items() becomes an empty list, so a first load passes zero existing rows.
            var existingTenorPriceRows = _dataSource.Items()?.ToList() ??
                                         new List<TenorPriceRowViewModel>();
            var curveReordering = reason == PriceGridLoadReason.MonthEndRoll;

            _refreshDisposable.Disposable = _priceGridService.SchedulePriceGridRefresh(
                    userMarkets,
                    ViewModel,
                    existingTenorPriceRows,
                    curveReordering,
                    _priceGridTimeout
                )
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(
                    initializedArgs => { OnPriceGridRefresh(initializedArgs, reason); },
                    OnPriceGridRefreshError
                );
        }

        /// <summary>
        /// Stores the new curve lookup first, because exports, scratch pad refresh and reconnect
        /// read it. Saved settings are restored onto the column infos before BindAll, so bound
        /// columns already carry the restored widths and highlights.
        /// </summary>
        private void OnPriceGridRefresh(PriceGridInitializedArgs args,
            PriceGridLoadReason reason)
        {
            _log.Info("Price Grid Updated - Populating Price Grid..");

            var settings =
                DashboardSettingsService.GetDashboardSettingsForPage(ViewModel.Model().PageNumber);

            ViewModel.Model().PriceCurveLookup = args.PriceCurveLookup;

            PerformanceLogger.Log(_log, GetType().Name,
                $"Curves[{args.BandHeaderInfos.Count}], Setting Bindings..");
            _log.Info($"Price Grid [{ViewModel.Model().PageNumber}] Setting Bindings..");
            // Column infos follow band order and include live and manual bands only.
            var columnInfos = GetPriceColumnsFromBandHeaders(args.BandHeaderInfos);
            RestorePriceGridFromSettings(reason, args.BandHeaderInfos, columnInfos, settings.PriceGridSettings);

            // There is no ObserveOn here, so OnGridBindingsComplete runs on whichever thread
            // BindAll signals on. Reassigning drops any earlier bindings subscription.
            _gridBindingsDisposable.Disposable = _priceGridBindingsService.BindAll(
                    ViewModel,
                    _dataSource,
                    BandHeaderInfoDataSourceService.DataSource,
                    args.BandHeaderInfos,
                    args.TenorPriceRowEnvelopes,
                    columnInfos
                )
                .Subscribe(
                    _ => { OnGridBindingsComplete(args.LivePricesPartialOrFailed, settings.PriceGridSettings, reason); },
                    OnGridBindingsError
                );
        }

        /// <summary>
        /// Widths, highlighted prices and selected spreads/averages are restored for every reload.
        /// Saved band order is applied only for the reasons listed; any other reason keeps the
        /// order the refresh produced.
        /// </summary>
        private void RestorePriceGridFromSettings(PriceGridLoadReason reason, IEnumerable<IBandHeaderInfo> bandHeaderInfos, List<ColumnInfo> columnInfos, DashboardPriceGridSettings settings)
        {
            var restoreSettings = reason.In(PriceGridLoadReason.FilterLoaded,
                PriceGridLoadReason.PublicationSettings,
                PriceGridLoadReason.CurvesDeleted,
                PriceGridLoadReason.MonthEndRoll,
                PriceGridLoadReason.RemovedCurves,
                PriceGridLoadReason.Reconnected
            );

            RestorationService.RestoreColumnWidths(
                columnInfos,
                settings,
                DefaultColumnWidth);

            if (restoreSettings)
            {
                // Only price band headers carry a restorable index, so other header kinds are
                // dropped.
                var priceBandHeaderInfos = bandHeaderInfos
                    .Where(bandInfo => bandInfo is IPriceBandHeaderInfo)
                    .Cast<IPriceBandHeaderInfo>().ToList();
                RestorationService.RestoreBandIndices(
                    priceBandHeaderInfos,
                    settings);
            }

            RestorationService.RestoreHighlightedPrices(
                columnInfos,
                settings);

            GridSummarySettingsRestorationService.RestoreSelectedSpreadsAndAverages(columnInfos, settings);
        }

        /// <summary>
        /// Applies the remaining display settings once bindings exist, then sends any
        /// reason-specific notification. An exception from any step shows one error dialog. The
        /// finally block still shows the grid and starts live monitors, so the page never stays
        /// hidden and busy.
        /// </summary>
        private void OnGridBindingsComplete(bool livePricesPartialOrFailed, DashboardPriceGridSettings settings,
            PriceGridLoadReason reason)
        {
            PerformanceLogger.Log(_log, GetType().Name, "Bindings Complete");
            try
            {
                PriceDirectionDisplayService.RefreshFromSettings(
                    ViewModel,
                    _dataSource,
                    settings);

                BandHeaderAlignmentService.RefreshFromSettings(
                    ViewModel.GridDisplaySettings,
                    BandHeaderInfoDataSourceService.PriceBandHeadersInfos(),
                    ViewModel.Model().PageNumber,
                    settings);

                // Only live bands feed the summary and width services; manual columns are not
                // included here.
                var columnInfos = BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos()
                    .Select(livePrice => livePrice.LivePriceBandInfo.LivePriceColumnInfo).ToList();
                PriceGridSummaryService.RefreshColumns(columnInfos);

                PriceColumnWidthService.RefreshColumns(
                    ViewModel.Model().PageNumber,
                    ViewModel.GridDisplaySettings,
                    columnInfos,
                    settings,
                    DefaultColumnWidth,
                    _schedulerProvider.TaskPool);

                // Runs after bindings so the scratch pad sees the lookup stored in
                // OnPriceGridRefresh, and it clears the scratch pad's loading flag.
                RefreshScratchPad();

                // Watches for user reordering of price bands so new positions can be tracked per
                // page.
                PriceBandVisibleIndexService.MonitorBandIndexChanges(
                    BandHeaderInfoDataSourceService.PriceBandHeadersInfos().ToList(),
                    ViewModel.Model().PageNumber,
                    _schedulerProvider.TaskPool);

                // The add-row button appears only when at least one manual band exists.
                SetAddRowCommandEnabled(
                    BandHeaderInfoDataSourceService.ManualPriceHeaderBandInfos()
                );

                // Only these three reasons raise a popup; every other reload is silent.
                if (reason == PriceGridLoadReason.PublicationSettings)
                {
                    PopupNotificationService.SendPopupNotification(
                        "Price Grid has reloaded due to change in",
                        "your Curve Publication Settings");
                }
                else if (reason == PriceGridLoadReason.CurvesDeleted)
                {
                    PopupNotificationService.SendPopupNotification(
                        "Price Grid has reloaded due to deletion of",
                        "Curves in your Filter");
                }
                else if (reason == PriceGridLoadReason.MonthEndRoll)
                {
                    PopupNotificationService.SendPopupNotification(
                        "Price Grid has reloaded due to",
                        "Month End Roll");
                }

                // Shown after any popup when the refresh reported partial or failed live prices.
                if (livePricesPartialOrFailed) OnGridRefreshWithLivePricesPartialOrFailed();
            }
            catch (Exception ex)
            {
                _log.Error("Exception Generating Price Grid Display : " + ex.Message);
                var dialogArgs = new ErrorMessageDialogArgs("Price Grid Error",
                    "An error has occurred generating the Price Grid", true);
                ErrorMessageDialogService.ShowDialog(dialogArgs);
            }
            finally
            {
                // Runs even after an exception above, passing loadSuccess true, so monitors start
                // for whatever live bands were bound.
                ShowPriceGrid(BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos(), true);
                _log.Info("Price Grid Initialization Complete");
                PerformanceLogger.Log(_log, GetType().Name, "OnGridBindingsComplete [END]");
                PerformanceLogger.Checkpoint();
            }
        }

        /// <summary>
        /// The grid is shown without live monitors, so its prices stay static.
        /// </summary>
        private void OnGridBindingsError(Exception ex)
        {
            _log.Error("Exception OnPriceGridRefresh: " + ex.Message + "\n" + ex.StackTrace);
            ShowPriceGrid(null, false);
        }

        /// <summary>
        /// Monitors are refreshed only on success with a non-null header list. In every case the
        /// grid is shown, marked loaded and busy is cleared.
        /// </summary>
        private void ShowPriceGrid(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders, bool loadSuccess)
        {
            if (loadSuccess && livePriceHeaders != null)
            {
                var livePriceBandInfos = livePriceHeaders
                    .Select(b => b.LivePriceBandInfo)
                    .ToArray();
                _livePriceGridUpdateService.RefreshPriceMonitors(livePriceBandInfos);
            }

            ViewModel.ShowGrid = true;
            ViewModel.PriceGridLoaded = true;
            SetIsBusy(false);
        }

        private void OnGridRefreshWithLivePricesPartialOrFailed()
        {
            var dialogArgs = new ErrorMessageDialogArgs(
                "Price Grid Update",
                "Some Live Price Curves Have Failed to Load",
                true);
            ErrorMessageDialogService.ShowDialog(dialogArgs);
        }

        /// <summary>
        /// After a failed refresh the grid is shown without monitors; PrepareGridRefresh has
        /// already emptied the band source.
        /// </summary>
        private void OnPriceGridRefreshError(Exception ex)
        {
            _log.Error("Price Grid Refresh Error :", ex);
            var dialogArgs = new ErrorMessageDialogArgs(
                "Price Grid Error",
                "Failed to Generate Price Grid",
                true);
            ErrorMessageDialogService.ShowDialog(dialogArgs);
            ShowPriceGrid(null, false);
        }

        /// <summary>
        /// Restarts monitors on the bands already in the source, then restores scratch pad bindings
        /// and clears its loading flag, undoing what OnReconnected set.
        /// </summary>
        private void OnPriceGridReconnected()
        {
            _log.Info("Price Grid Reconnection Completed");

            var livePrices = BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos()
                .Select(b => b.LivePriceBandInfo);
            _livePriceGridUpdateService.RefreshPriceMonitors(livePrices);

            _scratchPadPriceCurvesService.NotifyRestoreBindings();
            _scratchPadPriceCurvesService.UpdateIsLoading(false);

            SetIsBusy(false);
            PopupNotificationService.SendPopupNotification(
                "Curve Publisher Reconnected",
                "Price updates have been restored");
        }

        /// <summary>
        /// Clears busy and shows a dialog; the scratch pad loading and cleared-bindings state set
        /// by OnReconnected is not touched here.
        /// </summary>
        private void OnPriceGridReconnectError(Exception ex)
        {
            _log.Error("Price Grid Reconnection Completed", ex);
            SetIsBusy(false);
            ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
                "Price Curve Publication Error",
                "Failed to subscribe to Price Updates",
                true));
        }

        /// <summary>
        /// Repeats are skipped ignoring case: after "abc", a later "ABC" returns at once. Null and
        /// empty differ, so after a reload (previous null) an empty filter still runs and shows all
        /// bands. A band is visible when the filter is null or empty, or when its header contains
        /// the filter under current-culture, case-insensitive matching.
        /// </summary>
        private void OnMarketsFilterText(string filterText)
        {
            if (string.Equals(filterText, _previousFilterText,
                    StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            _previousFilterText = filterText;

            ViewModel.ShowGrid = false;
            // The grid stays hidden with BeginDataUpdate set while visibility flags change, so it
            // does not redraw for each band.
            ViewModel.BeginDataUpdate = true;
            SetIsBusy(true, "Filtering Price Curves...");

            foreach (var bandInfo in BandHeaderInfoDataSourceService.PriceBandHeadersInfos())
            {
                var visible = string.IsNullOrEmpty(filterText) ||
                              bandInfo.Header.Contains(filterText,
                                  StringComparison.CurrentCultureIgnoreCase);
                bandInfo.IsVisible = visible;
            }

            // A single tick one second later restores the grid. Replacing the previous timer means
            // rapid filter changes restart the one-second wait instead of stacking.
            _filterTextDisposable.Disposable = Observable.Interval(TimeSpan.FromSeconds(1), _schedulerProvider.TaskPool)
                .Take(1)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ =>
                {
                    SetIsBusy(false);
                    ViewModel.BeginDataUpdate = false;
                    ViewModel.ShowGrid = true;
                });
        }

        /// <summary>
        /// A null text clears the busy message; the busy flag is mirrored to the toolbar.
        /// </summary>
        private void SetIsBusy(bool value, string text = null)
        {
            ViewModel.IsBusy = value;
            ViewModel.BusyText = text;
            ViewModel.ToolBar.PriceGridIsBusy = value;
        }

        /// <summary>
        /// Pastes through the manual band linked to the clicked cell's curve. A null cell or no
        /// matching manual band does nothing.
        /// </summary>
        private void OnPastePriceCellsCommand(PriceCellViewModel priceCell)
        {
            if (priceCell == null) return;
            var manualPriceHeader = BandHeaderInfoDataSourceService.ManualPriceHeaderBandInfos()
                .FirstOrDefault(band => band.LinkedCurve == priceCell.PriceCellInfo().Id);
            manualPriceHeader?.ManualPriceBandInfo.PasteFromClipboardCommand.Execute(priceCell);
        }

        /// <summary>
        /// Anything that is not a price band header is ignored; otherwise the band's linked curve
        /// is removed.
        /// </summary>
        private void OnRemovePriceBand(object bandHeaderInfo)
        {
            if (!(bandHeaderInfo is IPriceBandHeaderInfo priceBandHeader)) return;

            _removePriceBandService.RemovePriceBand(priceBandHeader.LinkedCurve);
        }

        private void SetAddRowCommandEnabled(IEnumerable<ManualPriceHeaderBandInfo> bandInfos)
        {
            // Null and empty both hide the button; CanExecute is re-raised so the command state
            // follows.
            ViewModel.ShowAddRowButton = bandInfos != null && bandInfos.Any();
            ViewModel.AddRowCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Extends the grid using array snapshots of the current live and manual bands.
        /// </summary>
        private void OnAddRow()
        {
            _priceGridService.ExtendPriceGrid(
                ViewModel,
                BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos().ToArray(),
                BandHeaderInfoDataSourceService.ManualPriceHeaderBandInfos().ToArray(),
                _dataSource);
        }

        /// <summary>
        /// Exports prices and tenors with an empty header list; any failure shows one dialog and is
        /// logged.
        /// </summary>
        private void OnExportPricesCommand()
        {
            try
            {
                GetPricesAndTenors(out var priceCells, out var tenors);
                _scratchPadClipboard.CopyToClipboard(priceCells, tenors, new List<string>());
            }
            catch (Exception e)
            {
                var dialogArgs = new ErrorMessageDialogArgs("Export Scratch Pad Exception", "Failed to Export Price Cells", true);
                ErrorMessageDialogService.ShowDialog(dialogArgs);
                _log.Error("Failed to Export Prices to Scratch Pad : " + e.Message);
            }
        }

        /// <summary>
        /// Same as the prices export, but adds curve headers built from the lookup and the live
        /// bands.
        /// </summary>
        private void OnExportPricesAndHeadersCommand()
        {
            try
            {
                GetPricesAndTenors(out var priceCells, out var tenors);
                var bandHeaderInfos = BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos();
                var curveHeaders =
                    ExportPriceCellsService.GetHeadersForExport(ViewModel.Model().PriceCurveLookup,
                        bandHeaderInfos);
                _scratchPadClipboard.CopyToClipboard(priceCells, tenors, curveHeaders);
            }
            catch (Exception e)
            {
                var dialogArgs = new ErrorMessageDialogArgs("Export Scratch Pad Exception", "Failed to Export Price Cells", true);
                ErrorMessageDialogService.ShowDialog(dialogArgs);
                _log.Error("Failed to Export Prices to Scratch Pad : " + e.Message);
            }
        }

        /// <summary>
        /// Headers only: empty price and tenor lists are sent with the curve headers.
        /// </summary>
        private void OnExportHeadersCommand()
        {
            try
            {
                var bandHeaderInfos = BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos();
                var curveHeaders =
                    ExportPriceCellsService.GetHeadersForExport(ViewModel.Model().PriceCurveLookup,
                        bandHeaderInfos);
                _scratchPadClipboard.CopyToClipboard(new List<List<TenorPriceCell>>(),
                     new List<ITenor>(), curveHeaders);
            }
            catch (Exception e)
            {
                var dialogArgs = new ErrorMessageDialogArgs("Export Scratch Pad Exception", "Failed to Export Price Cells", true);
                ErrorMessageDialogService.ShowDialog(dialogArgs);
                _log.Error("Failed to Export Prices to Scratch Pad : " + e.Message);
            }
        }

        /// <summary>
        /// Price cells come from the lookup for live bands only.
        /// </summary>
        private void GetPricesAndTenors(out List<List<TenorPriceCell>> priceCells,
            out List<ITenor> tenors)
        {
            var bandHeaderInfos = BandHeaderInfoDataSourceService.LivePriceHeaderBandInfos();
            priceCells =
                ExportPriceCellsService.GetPriceCellsForExport(ViewModel.Model().PriceCurveLookup,
                    bandHeaderInfos);
            // Only monthly rows selected in the grid are exported.
            tenors = (from row in _dataSource.Items()
                where row.RowTenorType == RowTenorType.Monthly && row.Tenor.IsSelected
                select row.RowTenor).ToList();
        }

        /// <summary>
        /// For each curve key, keeps monthly cells that have a live price and maps each to its id,
        /// tenor value and mid price. A curve with three monthly cells, one without a live price,
        /// yields two entries, and a curve with none still appears with an empty list.
        /// </summary>
        private void RefreshScratchPad()
        {
            var curveTenorLookup = ViewModel.Model().PriceCurveLookup.ToDictionary(
                kvp => kvp.Key,
                kvp => kvp.Value
                    .Where(pc =>
                        (pc.PriceCellInfo().TenorType == RowTenorType.Monthly) &&
                        (pc.LivePrice != null))
                    .Select(pc =>
                        new TenorPriceCell(
                            pc.PriceCellInfo().Id.Id,
                            pc.PriceCellInfo().TenorValue,
                            pc.LivePrice.MidPrice))
                    .ToList()
            );
            _scratchPadPriceCurvesService.UpdatePriceCurves(curveTenorLookup);
            _scratchPadPriceCurvesService.UpdateIsLoading(false);
        }

        /// <summary>
        /// Non-price header kinds are skipped, so the result can be shorter than the input.
        /// </summary>
        private static List<ColumnInfo> GetPriceColumnsFromBandHeaders(
            IList<IBandHeaderInfo> bandHeaderInfos)
        {
            var columnInfos = new List<ColumnInfo>();
            foreach (var bandHeaderInfo in bandHeaderInfos)
                if (bandHeaderInfo is LivePriceHeaderBandInfo livePriceBandHeaderInfo)
                    columnInfos.Add(livePriceBandHeaderInfo.LivePriceBandInfo.LivePriceColumnInfo);
                else if (bandHeaderInfo is ManualPriceHeaderBandInfo manualPriceHeaderBandInfo)
                    columnInfos.Add(manualPriceHeaderBandInfo.ManualPriceBandInfo
                        .ManualPriceColumnInfo);

            return columnInfos;
        }

        /// <summary>
        /// The finalizer is suppressed first, so it cannot run once managed disposal has begun.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Managed disposal runs only on the explicit Dispose path; the flag is set in both cases
        /// so later calls return early. The toolbar and injected services are disposed here along
        /// with the controller's own subscriptions.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ViewModel.ToolBar.Dispose();
                BandHeaderInfoDataSourceService.Dispose();
                PriceGridSummaryService.Dispose();
                _disposables.Dispose();
                _refreshDisposable?.Dispose();
                _gridBindingsDisposable?.Dispose();
                _reconnectDisposable?.Dispose();
                _filterTextDisposable?.Dispose();
                _priceGridService.Dispose();
                _livePriceGridUpdateService.Dispose();
                PriceBandVisibleIndexService.Dispose();
                PriceDirectionDisplayService.Dispose();
                BandHeaderAlignmentService.Dispose();
                PriceColumnWidthService.Dispose();
            }

            _disposed = true;
        }
    }
}
