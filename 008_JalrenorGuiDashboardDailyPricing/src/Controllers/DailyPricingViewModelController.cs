/*
 * Drives the daily pricing grid view model. The constructor wires commands whose enablement reads
 * the publisher flags, and it subscribes to connection state. Each connect or reconnect combines
 * the manual curve refresh stream, the live price streams and the EFP month items into
 * OnDataRefresh. RefreshData sets the publisher flags and then either rebuilds the grid or applies
 * incremental curve and margin updates, dropping the manual-override and tenor-premium band
 * subscriptions before the change and restoring them after. Paste and add-row commands follow the
 * same unsubscribe, change, resubscribe order, while EFP and margin grouping commands hand off to
 * grouping services and then re-query the below-parent commands.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.Services.Grid;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Commands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DailyPrice;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers
{
    /// <summary>
    /// Receives constructor-injected services for loading data and property-injected services for
    /// grid operations. The property-injected ones are used only from refresh handlers and
    /// commands, never from the constructor.
    /// </summary>
    internal sealed class DailyPricingViewModelController : IDailyPricingViewModelController
    {
        /// <summary>
        /// Passed as the first argument to GetDailyPriceGrid on every rebuild.
        /// </summary>
        private const int GridMandatoryDays = 50;

        /// <summary>
        /// One view model instance for the controller's lifetime. Rebuilds refresh its collections
        /// in place or replace them, but never replace the view model itself.
        /// </summary>
        public DailyPricingViewModel ViewModel { get; } = new DailyPricingViewModel();

        private readonly IDatedBrentCurveIdsProvider _datedBrentCurveIdsProvider;
        private readonly IEfpMonthItemsProvider _efpMonthItemsProvider;
        private readonly IDailyPriceDataRefreshService _dailyPriceDataRefreshService;
        private readonly ILivePriceCurvesService _livePriceCurvesService;

        private readonly IDispatcherExecutionService _dispatcher;
        private readonly ISchedulerProvider _schedulerProvider;

        private readonly ILogger _log;

        /// <summary>
        /// Collects the constructor subscriptions and the refresh subscription created by each
        /// OnConnected call. All of them are released together in Dispose(true).
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Gate object handed to SubscribeSynch for the combined refresh subscription.
        /// </summary>
        private readonly object _synch = new object();

        /// <summary>
        /// Makes Dispose(bool) run its body at most once.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// Timestamp of the last curve applied by UpdatePriceGrid. It starts at DateTime's default,
        /// so the first non-null curve with a later timestamp is always applied. RebuildPriceGrid
        /// does not set it.
        /// </summary>
        private DateTime _lastUpdate;
        
        public DailyPricingViewModelController(
            IConnectionRunStateMonitor connectionRunStateMonitor,
            IDatedBrentCurveIdsProvider datedBrentCurveIdsProvider,
            IEfpMonthItemsProvider efpMonthItemsProvider,
            IDailyPriceDataRefreshService dailyPriceDataRefreshService,
            ILivePriceCurvesService livePriceCurvesService,
            IDispatcherExecutionService dispatcher,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType());

            _datedBrentCurveIdsProvider = datedBrentCurveIdsProvider;
            _efpMonthItemsProvider = efpMonthItemsProvider;
            _dailyPriceDataRefreshService = dailyPriceDataRefreshService;
            _livePriceCurvesService = livePriceCurvesService;

            _dispatcher = dispatcher;
            _schedulerProvider = schedulerProvider;

            // The busy state is cleared by RebuildPriceGrid, OnGridLoadError or OnFailedStartup.
            ViewModel.IsBusy = true;
            ViewModel.BusyText = "Loading Daily Pricing...";

            // Each can-execute predicate reads the view model flags when it is queried, so
            // UpdateCommands must raise CanExecuteChanged whenever RefreshData changes those
            // flags.
            ViewModel.AddRowsCommand = new DelegateCommand(OnAddRowsCommand, () => ViewModel.IsPublisherEditor);
            ViewModel.PastePricesCommand = new DelegateCommand<object>(OnPastePricesCommand, _ => ViewModel.IsPublisherEditor);
            // Has no can-execute predicate, so selection changes are always accepted, including
            // for read-only users.
            ViewModel.SetSelectedRowCommand = new DelegateCommand<IList<DailyPriceRowViewModel>>(OnSetSelectedRowsCommand);
       
            ViewModel.SetEfpParentCommand = new DelegateCommand(OnSetEfpParentCommand, () => ViewModel.IsPublisherEditor);
            ViewModel.SetEfpChildrenCommand = new DelegateCommand(OnSetEfpChildrenCommand, () => ViewModel.IsPublisherEditor);
            ViewModel.SetEfpChildrenBelowParentCommand = new DelegateCommand(OnSetEfpChildrenBelowParentCommand, CanSetEfpChildrenBelowParent);
            ViewModel.ClearEfpDependenciesCommand = new DelegateCommand(OnClearEfpDependencies, () => ViewModel.IsPublisherEditor);

            // Margin grouping is gated on IsPublisher rather than IsPublisherEditor. For example,
            // a publisher of an externally sourced curve can still group margins but cannot paste,
            // add rows or group EFPs.
            ViewModel.SetMarginParentCommand = new DelegateCommand(OnSetMarginParentCommand, () => ViewModel.IsPublisher);
            ViewModel.SetMarginChildrenCommand = new DelegateCommand(OnSetMarginChildrenCommand, () => ViewModel.IsPublisher);
            ViewModel.SetMarginChildrenBelowParentCommand = new DelegateCommand(OnSetMarginChildrenCommandBelowParent, CanSetMarginChildrenBelowParent);
            ViewModel.ClearMarginDependenciesCommand = new DelegateCommand(OnClearMarginDependenciesCommand, () => ViewModel.IsPublisher);
            // CanClearPremiums depends on the selected row rather than on the publisher flags. For
            // that reason this command is re-queried from OnSetSelectedRowsCommand and not from
            // UpdateCommands.
            ViewModel.ClearPremiumsCommand= new DelegateCommand(OnClearPremiumsCommand, CanClearPremiums);

            // Keeps the manual price cell highlight in step with SelectedRow, including when
            // commands set SelectedRow in code.
            ViewModel.ObservePropertyChanged(vm => vm.SelectedRow)
                .Subscribe(vm => OnSelectedRow(vm.SelectedRow))
                .AddTo(_disposables);

            // Each Connected or Reconnected value emitted by RunState starts a load through
            // OnConnected.
            connectionRunStateMonitor.RunState.Where(state => state.In(SystemRunConnectState.Connected, SystemRunConnectState.Reconnected))
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnConnected())
                .AddTo(_disposables);

            // On a failed startup no data load begins, so only the busy indicator set in the
            // constructor is cleared.
            connectionRunStateMonitor.RunState.Where(state => state == SystemRunConnectState.FailedStartup)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnFailedStartup())
                .AddTo(_disposables);
        }

        /// <summary>
        /// The finalizer path calls Dispose(false), which only marks the instance as disposed and
        /// releases nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~DailyPricingViewModelController()
        {
            Dispose(false);
        }

        /// <summary>
        /// The injected properties must be set before the first refresh or command handler runs,
        /// because these handlers call them without null checks.
        /// </summary>
        [Inject]
        public IDailyPriceRowDataSourceService DataSourceService { get; set; }

        [Inject]
        public IDailyPriceGridRefreshService DailyPriceGridRefreshService { get; set; }

        [Inject]
        public IBandSubscribeUpdatesService BandSubscribeUpdatesService { get; set; }

        [Inject]
        public IDailyPriceGridBuilder GridBuilder { get; set; }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; }

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

        [Inject]
        public IDailyPriceCurveUpdateService DailyPriceCurveUpdateService { get; set; }

        [Inject]
        public ITenorMarginsUpdateService TenorMarginsUpdateService { get; set; }

        [Inject]
        public IDailyPriceGridClipboardService ClipboardService { get; set; }

        [Inject]
        public ISetSelectedRowsService SetSelectedRowsService { get; set; }

        [Inject]
        public IEfpCellGroupingService EfpCellGroupingService { get; set; }

        [Inject]
        public IEfpUpdateChildrenFromParentService EfpUpdateChildrenFromParentService { get; set; }

        [Inject]
        public ITenorPremiumCellGroupingService TenorPremiumCellGroupingService { get; set; }

        [Inject]
        public IDayOfWeekCalculator DayOfWeekCalculator { get; set; }

        [Inject]
        public ITenorTreeNodeExpansionService TenorTreeNodeExpansionService { get; set; }

        [Inject]
        public ILivePriceStreamLookupService LivePriceStreamLookupService { get; set; }

        [Inject]
        public IClearPremiumsService ClearPremiumsService { get; set; }

        [Inject]
        public ILinkedPremiumsUpdateFromParentService LinkedPremiumsUpdateFromParentService { get; set; }

        /// <summary>
        /// Starts a new combined load. The busy text shown here stays until a rebuild completes or
        /// the load fails.
        /// </summary>
        private void OnConnected()
        {
            _log.Info("Connected - Loading Prices");

            ViewModel.IsBusy = true;
            ViewModel.BusyText = "Loading Prices..";

            // Both curve ids come from the same provider, and the parent id is also the curve
            // whose manual prices are refreshed below.
            var liveStreams = _livePriceCurvesService.GenerateLivePrices(
                _datedBrentCurveIdsProvider.ParentCurveId,
                _datedBrentCurveIdsProvider.MonthlyCurveId);

            // Derived from the same live stream observable, so each new stream list also produces
            // a new EFP month item sequence.
            var efpMonthItems = GetEfpMonthItems(liveStreams, _datedBrentCurveIdsProvider.MonthlyCurveId);

            // CombineLatest emits nothing until all three sources have emitted once. After that it
            // emits on any change, pairing the new value with the latest of the others. For
            // example, a new live stream list with no new manual curve calls OnDataRefresh again
            // with the previous refresh args. Subscription work goes to the task pool, and
            // handlers run on the dispatcher. A stream error only clears the busy state.
            _dailyPriceDataRefreshService.RefreshPriceGrid(_datedBrentCurveIdsProvider.ParentCurveId)
                .CombineLatest(liveStreams, efpMonthItems, (m, l, e) => new { ManualCurves = m, LiveCurves = l, EfpMonthItems = e })
                .SubscribeOn(_schedulerProvider.TaskPool)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .SubscribeSynch(_synch, 
                    value => OnDataRefresh(value.ManualCurves, value.LiveCurves, value.EfpMonthItems),
                    _ => OnGridLoadError())
                .AddTo(_disposables);
        }

        /// <summary>
        /// Picks the first stream whose linked curve id matches curveId and maps it through the
        /// provider. Switch then drops the inner sequence for the previous stream list, so only
        /// month items for the latest list reach CombineLatest.
        /// </summary>
        private IObservable<List<EfpMonthItem>> GetEfpMonthItems(IObservable<List<ILivePriceStreamService>> liveStreams, int curveId)
        {
            return liveStreams.Select(streams => streams.Find(s => s.GetDetails().LinkedCurve.Id == curveId))
                .Select(_efpMonthItemsProvider.GetEfpMonthItems)
                .Switch();
        }

        private void OnFailedStartup()
        {
            _log.Info("OnFailedStartup");
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        /// <summary>
        /// Only clears the busy state. Rows already in the grid are left as they were.
        /// </summary>
        private void OnGridLoadError()
        {
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        /// <summary>
        /// Any exception from RefreshData is caught here, so it never reaches the Rx pipeline. The
        /// refresh subscription therefore stays alive, and the next emission tries again after the
        /// dialog is shown.
        /// </summary>
        private void OnDataRefresh(
            DailyPriceDataRefreshArgs args,
            IEnumerable<ILivePriceStreamService> livePriceStreams, 
            IList<EfpMonthItem> efpMonthItems)
        {
            _log.Info(
                $"OnDataRefresh : [{args.RefreshAction}] , " +
                $"IsPublisher [{args.IsPublisher}], " +
                $"Curve [{args.DailyCurveDefinition?.Id}] " +
                $"Premium [{args.PublisherTenorPremium?.Id}] ");
            try
            {
                RefreshData(args, livePriceStreams, efpMonthItems);
            }
            catch (Exception e)
            {
                _log.Error("Failed to load Daily Prices : " + e.Message);
                var errorMessageDialogArgs = new ErrorMessageDialogArgs(
                    "Failed to Load Daily Price Curve",
                    new List<string>
                    {
                        "This may be due to invalid Prices"
                    },
                    true
                    );
                ErrorMessageDialogService.ShowDialog(errorMessageDialogArgs);
                OnGridLoadError();
            }
        }

        private void RefreshData(
            DailyPriceDataRefreshArgs args,
            IEnumerable<ILivePriceStreamService> livePriceStreams,
            IList<EfpMonthItem> efpMonthItems)
        {
            // Captured before the flags change, so the end of RefreshData can detect a loss of
            // editor rights.
            var before = ViewModel.IsPublisherEditor;

            ViewModel.IsPublisher = args.IsPublisher;
            // Editor rights require a publisher of a curve that is not externally sourced. For
            // example, IsPublisher true with IsExternallySourced true gives false.
            ViewModel.IsPublisherEditor = IsPublisherEditor(args);

            // Must come after both flag assignments, because the command predicates read them.
            UpdateCommands();

            // Only Daily tenor streams feed the lookup service and the rebuild.
            var dailyLivePriceStreams = livePriceStreams.Where(s => s.GetDetails().TenorType == TenorType.Daily).ToList();
            // The lookup is updated before the rebuild or update that reads live prices.
            LivePriceStreamLookupService.Update(dailyLivePriceStreams);

            // Band subscriptions are dropped before the grid changes, using the band headers from
            // before any rebuild. They are re-established below according to the new flags, so a
            // non-publisher ends up with neither subscription.
            if (BandSubscribeUpdatesService.IsSubscribedManualOverrideUpdates)
            {
                UnsubscribeManualCurveUpdates();
            }

            if (BandSubscribeUpdatesService.IsSubscribedTenorPremiumsUpdates)
            {
                UnsubscribeTenorPremiumUpdates();
            }

            // Any refresh action other than Rebuild is handled as an incremental update of the
            // existing rows.
            if (args.RefreshAction == DailyPriceDataRefreshAction.Rebuild)
            {
                RebuildPriceGrid(args, dailyLivePriceStreams, efpMonthItems);
            }
            else
            {
                UpdatePriceGrid(args, efpMonthItems);
            }

            // Any publisher gets tenor premium updates, but only an editor gets manual curve
            // updates.
            if (ViewModel.IsPublisher)
            {
                SubscribeTenorPremiumUpdates();

                if (ViewModel.IsPublisherEditor)
                {
                    SubscribeManualCurveUpdates();
                }
            }

            // The popup fires only on the transition from editor to non-editor. For example, true
            // before and false now sends it, while false before and false now does not.
            if (!ViewModel.IsPublisherEditor && before)
            {
                PopupNotificationService.SendPopupNotification("Brent Daily", "Set to Readonly due to Publisher Update");
            }
        }

        /// <summary>
        /// Re-queries every command gated on the publisher flags. The selection-based
        /// ClearPremiumsCommand is not included.
        /// </summary>
        private void UpdateCommands()
        {
            ViewModel.AddRowsCommand.RaiseCanExecuteChanged();
            ViewModel.PastePricesCommand.RaiseCanExecuteChanged();
            ViewModel.SetMarginParentCommand.RaiseCanExecuteChanged();
            ViewModel.SetMarginChildrenCommand.RaiseCanExecuteChanged();
            ViewModel.SetMarginChildrenBelowParentCommand.RaiseCanExecuteChanged();
            ViewModel.ClearMarginDependenciesCommand.RaiseCanExecuteChanged();
            ViewModel.SetEfpParentCommand.RaiseCanExecuteChanged();
            ViewModel.SetEfpChildrenCommand.RaiseCanExecuteChanged();
            ViewModel.SetEfpChildrenBelowParentCommand.RaiseCanExecuteChanged();
            ViewModel.ClearEfpDependenciesCommand.RaiseCanExecuteChanged();
        }

        private static bool IsPublisherEditor(DailyPriceDataRefreshArgs args)
        {
            return args.IsPublisher && !args.IsExternallySourced;
        }

        /// <summary>
        /// Builds fresh rows and band headers from the refresh args, then loads curve prices and
        /// margins into them.
        /// </summary>
        private void RebuildPriceGrid(
            DailyPriceDataRefreshArgs args,
            IList<ILivePriceStreamService> livePriceStreams,
            IList<EfpMonthItem> efpMonthItems)
        {
            _log.Info("Daily Price Grid Rebuild...");

            // Toggled off here and back on at the end, so the property changes value across every
            // rebuild even when it was already true.
            ViewModel.ExpandAllNodes = false;
            ViewModel.CurveName = args.DailyCurveDefinition?.Name;

            var dailyPriceGridArgs =
                DailyPriceGridRefreshService.GetDailyPriceGrid(
                    GridMandatoryDays,
                    args.DailyCurveDefinition,
                    args.PublisherTenorPremium,
                    livePriceStreams,
                    _dispatcher,
                    args.SystemDate);

            // The first rebuild creates the data source and assigns it to the view model. Later
            // rebuilds refresh the existing items in place, so the view keeps the same collection.
            if (ViewModel.DailyPriceRows == null)
            {
                ViewModel.DailyPriceRows = DataSourceService.DataSource.InitializeDataSource(dailyPriceGridArgs.DailyPriceRows);
            }
            else
            {
                DataSourceService.DataSource.RefreshItems(dailyPriceGridArgs.DailyPriceRows);
            }

            // The editor flag is recomputed from args and matches the value RefreshData has just
            // stored on the view model.
            DailyPriceCurveUpdateService.UpdateDailyPrices(
                dailyPriceGridArgs.DailyPriceRows,
                args.DailyCurveDefinition,
                efpMonthItems,
                IsPublisherEditor(args));

            TenorMarginsUpdateService.UpdateTenorMargins(
                dailyPriceGridArgs.DailyPriceRows,
                args.PublisherTenorPremium,
                args.IsPublisher);

            // The band headers are replaced on every rebuild. The header lookup helpers read this
            // collection, so the resubscribe in RefreshData uses the new headers.
            ViewModel.BandHeaders = new System.Collections.ObjectModel.ObservableCollection<BandHeader>(dailyPriceGridArgs.Bands);
            BandSubscribeUpdatesService.SubscribeLivePriceUpdates(LivePriceBandHeaders());

            // Started only after rows, prices and live price subscriptions are in place.
            _dispatcher.Start();

            ViewModel.ExpandAllNodes = true;
            // GridLoaded is set, and the busy state cleared, only here on a successful path.
            // UpdatePriceGrid leaves both untouched.
            ViewModel.GridLoaded = true;
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        /// <summary>
        /// Applies incremental changes to the rows already on the view model rather than building
        /// new ones.
        /// </summary>
        private void UpdatePriceGrid(
            DailyPriceDataRefreshArgs args,
            IList<EfpMonthItem> efpMonthItems)
        {
            _log.Info("Daily Price Grid Update...");

            var curveDefinition = args.DailyCurveDefinition;

            // Curves are applied only if strictly newer. For example, with _lastUpdate at 10:00, a
            // curve stamped 10:00 is skipped and one stamped 10:01 is applied and becomes the new
            // mark.
            if (curveDefinition != null && curveDefinition.Timestamp > _lastUpdate)
            {
                _lastUpdate = curveDefinition.Timestamp;

                DailyPriceCurveUpdateService
                    .UpdateDailyPrices(ViewModel.DailyPriceRows, curveDefinition, efpMonthItems, ViewModel.IsPublisherEditor);
            }

            // Margins have no timestamp check. They are reapplied whenever a premium is present.
            if (args.PublisherTenorPremium != null)
            {
                TenorMarginsUpdateService
                    .UpdateTenorMargins(ViewModel.DailyPriceRows, args.PublisherTenorPremium, args.IsPublisher);
            }

            // Runs after prices and margins are applied to the existing rows.
            DataSourceService.RemoveExcessRows();
        }

        /// <summary>
        /// Clears the selection flag on every item first, so at most one manual price cell stays
        /// selected. A null row leaves none selected.
        /// </summary>
        private void OnSelectedRow(DailyPriceRowViewModel dailyPrice)
        {
            foreach (var row in DataSourceService.DataSource.Items())
            {
                row.ManualPriceCell.IsSelected = false;
            }

            if (dailyPrice != null)
            {
                dailyPrice.ManualPriceCell.IsSelected = true;
            }
        }

        private void OnPastePricesCommand(object obj)
        {
            // Checked again here because a Prism DelegateCommand's Execute does not consult its
            // can-execute predicate.
            if (!ViewModel.IsPublisherEditor)
            {
                return;
            }

            // Band updates are suspended while clipboard prices are written into the rows.
            UnsubscribeManualCurveUpdates();
            UnsubscribeTenorPremiumUpdates();

            // A parameter that is not a row view model ends the command here.
            if (!(obj is DailyPriceRowViewModel selectedRow))
            {
                return;
            }

            // Counted before the paste so the code can tell whether the clipboard added rows.
            var rowsBefore = DataSourceService.DataSource.Items().Count();

            // On failure an error dialog is shown, but the subscriptions below are still resumed.
            if (!ClipboardService.TryUpdatePricesFromClipboard(selectedRow))
            {
                var errorMessageArgs = new ErrorMessageDialogArgs(
                    "Paste Daily Prices Failed",
                    new List<string> { "Unable to paste prices due to Invalid Price(s)" }, false
                );
                ErrorMessageDialogService.ShowDialog(errorMessageArgs);
            }

            SubscribeManualCurveUpdates();
            SubscribeTenorPremiumUpdates();

            // If the row count is unchanged, the selection is kept. Otherwise the last extended
            // row is selected, or none if there is none.
            if (DataSourceService.DataSource.Items().Count() == rowsBefore)
            {
                return;
            }
            
                ViewModel.SelectedRow = DataSourceService.DataSource.Items().LastOrDefault(p => p.IsExtended);
           
        }

        private void OnAddRowsCommand()
        {
            // New rows are anchored on the last business day row. With no business day rows, the
            // command does nothing and the subscriptions are not touched.
            var last = DataSourceService.DataSource.Items().LastOrDefault(i => i.IsBusinessDay);

            if (last == null)
            {
                return;
            }

            UnsubscribeManualCurveUpdates();
            UnsubscribeTenorPremiumUpdates();

            // The day count to the next Friday after the anchor date decides how many rows the
            // builder adds.
            var daysToNext = DayOfWeekCalculator.GetDaysToNextDayOfWeek(
                last.DailyTenor.Date,
                DayOfWeek.Friday);

            // The builder gets a snapshot of the current items and the provider's current EFP
            // month items, not the live stream.
            var newRows = GridBuilder.GetExtendedDailyPriceRows(
                DataSourceService.DataSource.Items().ToList(),
                _efpMonthItemsProvider.EfpMonthItemsSnapshot(),
                daysToNext);

            DataSourceService.DataSource.AddItems(newRows);

            SubscribeManualCurveUpdates();
            SubscribeTenorPremiumUpdates();

            // Selecting the last extended row also moves the manual price highlight through the
            // SelectedRow subscription. The expansion keys are then computed from that selection.
            ViewModel.SelectedRow = DataSourceService.DataSource.Items().LastOrDefault(p => p.IsExtended);
            // Only items that implement ITenorNode are passed to the expansion service.
            var treeNodes = DataSourceService.DataSource.Items().OfType<ITenorNode>().ToArray();

            ViewModel.NodeExpansionKeys = TenorTreeNodeExpansionService.GetTenorNodeExpansionKeys(
                treeNodes,
                ViewModel.SelectedRow);
        }

        /// <summary>
        /// Flags every business day row, then subscribes the manual curve band header. Before the
        /// first rebuild, the header lookup returns null because BandHeaders is unset.
        /// </summary>
        private void SubscribeManualCurveUpdates()
        {
            DataSourceService.BusinessDayRows()
                .ForEach(row => row.SubscribeManualCurveUpdates = true);

            BandSubscribeUpdatesService.SubscribeManualOverrideUpdates(ManualCurveBandHeader());
        }

        /// <summary>
        /// The same pattern as the manual curve subscription, applied to the tenor premiums flag
        /// and band header.
        /// </summary>
        private void SubscribeTenorPremiumUpdates()
        {
            DataSourceService.BusinessDayRows()
                .ForEach(row => row.SubscribeTenorPremiumUpdates = true);

            BandSubscribeUpdatesService.SubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader());
        }

        /// <summary>
        /// Reverses SubscribeManualCurveUpdates, clearing the row flags before unsubscribing the
        /// current header.
        /// </summary>
        private void UnsubscribeManualCurveUpdates()
        {
            DataSourceService.BusinessDayRows()
                .ForEach(row => row.SubscribeManualCurveUpdates = false);

            BandSubscribeUpdatesService.UnsubscribeManualOverrideUpdates(ManualCurveBandHeader());
        }

        /// <summary>
        /// Reverses SubscribeTenorPremiumUpdates, clearing the row flags before unsubscribing the
        /// current header.
        /// </summary>
        private void UnsubscribeTenorPremiumUpdates()
        {
            DataSourceService.BusinessDayRows()
                .ForEach(row => row.SubscribeTenorPremiumUpdates = false);

            BandSubscribeUpdatesService.UnsubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader());
        }

        /// <summary>
        /// Hands all rows and the chosen rows to the selection service, then re-queries
        /// ClearPremiumsCommand, whose state depends on the selection.
        /// </summary>
        private void OnSetSelectedRowsCommand(IList<DailyPriceRowViewModel> selected)
        {
            SetSelectedRowsService.SetSelectedRows(DataSourceService.DataSource.Items().ToList(), selected);
            ViewModel.ClearPremiumsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The parent is chosen from business day EFP narratives. The below-parent command is then
        /// re-queried because parent existence gates it.
        /// </summary>
        private void OnSetEfpParentCommand()
        {
            var efps = EfpNarratives();

            EfpCellGroupingService.UpdateParent(efps);
            ViewModel.SetEfpChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Marks children first, then, if a parent exists, pushes its values to the business day
        /// rows.
        /// </summary>
        private void OnSetEfpChildrenCommand()
        {
            var businessDayRows = DataSourceService.BusinessDayRows();
            var efps = businessDayRows.Select(i => i.EfpNarrative).ToList();

            EfpCellGroupingService.UpdateChildren(efps);

            // Find returns the first parent row, or null when no row is a parent, in which case no
            // values are pushed.
            var parentRow = businessDayRows.Find(row => row.EfpNarrative.IsParent);
            if (parentRow != null)
            {
                EfpUpdateChildrenFromParentService.UpdateEfpChildrenFromParent(parentRow.EfpNarrative, businessDayRows);
            }

            ViewModel.SetEfpChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Does nothing but re-query the command when no business day row holds the EFP parent.
        /// </summary>
        private void OnSetEfpChildrenBelowParentCommand()
        {
            var businessDayRows = DataSourceService.BusinessDayRows();
            var efps = businessDayRows.Select(i => i.EfpNarrative).ToList();

            var parentRow = businessDayRows.Find(row => row.EfpNarrative.IsParent);
            if (parentRow != null)
            {
                EfpCellGroupingService.UpdateChildrenBelowParent(parentRow.EfpNarrative, efps);
                EfpUpdateChildrenFromParentService.UpdateEfpChildrenFromParent(parentRow.EfpNarrative, businessDayRows);
            }

            ViewModel.SetEfpChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        private void OnClearEfpDependencies()
        {
            var efps = EfpNarratives();

            EfpCellGroupingService.ClearDependencies(efps);
            ViewModel.SetEfpChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Collects the EFP narratives of the business day rows.
        /// </summary>
        private List<EfpNarrativeViewModel> EfpNarratives()
        {
            return DataSourceService.BusinessDayRows()
                .Where(r => r.IsBusinessDay)
                .Select(r => r.EfpNarrative)
                .ToList();
        }

        /// <summary>
        /// Checks all items, not only business day rows, for an EFP parent.
        /// </summary>
        private bool CanSetEfpChildrenBelowParent()
        {
            return ViewModel.IsPublisherEditor && DataSourceService.DataSource.Items().Any(row => row.EfpNarrative.IsParent);
        }

        /// <summary>
        /// Only premiums whose model allows margins take part in margin grouping.
        /// </summary>
        private void OnSetMarginParentCommand()
        {
            var premiums = TenorPremiumsWhereCanApplyMargins();

            TenorPremiumCellGroupingService.UpdateParent(premiums);
            ViewModel.SetMarginChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// After children are marked, the first eligible parent's bid and ask margins are copied to
        /// the business day rows.
        /// </summary>
        private void OnSetMarginChildrenCommand()
        {
            var premiums = TenorPremiumsWhereCanApplyMargins();

            TenorPremiumCellGroupingService.UpdateChildren(premiums);

            // Reads Margin.Value on both sides, so it relies on the parent having bid and ask
            // margin values.
            var parentRow = premiums.Find(row => row.IsParent);
            if (parentRow != null)
            {
                LinkedPremiumsUpdateFromParentService
                    .UpdateBidAskMarginsFromParent(
                        parentRow.BidMargin.Margin.Value, 
                        parentRow.AskMargin.Margin.Value,
                        DataSourceService.BusinessDayRows());
            }

            ViewModel.SetMarginChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Same flow as OnSetMarginChildrenCommand, except that the grouping service assigns
        /// children below the parent.
        /// </summary>
        private void OnSetMarginChildrenCommandBelowParent()
        {
            var premiums = DailyPriceRowsWhereCanApplyMargins().Select(r => r.TenorPremium).ToList();

            TenorPremiumCellGroupingService.UpdateChildrenBelowParent(premiums);
            var parentRow = premiums.Find(tp => tp.IsParent);
            if (parentRow != null)
            {
                LinkedPremiumsUpdateFromParentService
                    .UpdateBidAskMarginsFromParent(
                        parentRow.BidMargin.Margin.Value,
                        parentRow.AskMargin.Margin.Value,
                        DataSourceService.BusinessDayRows());
            }

            ViewModel.SetMarginChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Like the EFP version, this checks all items, but it is gated on IsPublisher.
        /// </summary>
        private bool CanSetMarginChildrenBelowParent()
        {
            return ViewModel.IsPublisher && DataSourceService.DataSource.Items().Any(row => row.TenorPremium.IsParent);
        }

        private void OnClearMarginDependenciesCommand()
        {
            var premiums = TenorPremiumsWhereCanApplyMargins();

            TenorPremiumCellGroupingService.ClearDependencies(premiums);
            ViewModel.SetMarginChildrenBelowParentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A deferred query, so the CanApplyMargins filter is re-evaluated each time the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<DailyPriceRowViewModel> DailyPriceRowsWhereCanApplyMargins()
        {
            return DataSourceService.BusinessDayRows().Where(row => row.TenorPremium.Model().CanApplyMargins);
        }

        private List<TenorPremiumViewModel> TenorPremiumsWhereCanApplyMargins()
        {
            return DailyPriceRowsWhereCanApplyMargins().Select(row => row.TenorPremium).ToList();
        }

        /// <summary>
        /// Enabled only when the selected row is an extended row. A null selection disables it.
        /// </summary>
        private bool CanClearPremiums()
        {
            var selectedRow = ViewModel.SelectedRow;
            return selectedRow != null && selectedRow.IsExtended;
        }

        /// <summary>
        /// Passes all rows along with the current selection, so the service can decide which
        /// premiums to clear.
        /// </summary>
        private void OnClearPremiumsCommand()
        {
            var allRows = DataSourceService.DataSource.Items().ToList();
            ClearPremiumsService.ClearPremiums(allRows, ViewModel.SelectedRow);
        }

        /// <summary>
        /// Returns the first header carrying a manual curve band. The result is null when
        /// BandHeaders is unset or no header has one.
        /// </summary>
        private ManualCurveBandHeader ManualCurveBandHeader()
        {
            return ViewModel.BandHeaders?.FirstOrDefault(header => header.ManualCurveBandHeader != null)?.ManualCurveBandHeader;
        }

        private TenorPremiumsBandHeader TenorPremiumsBandHeader()
        {
            return ViewModel.BandHeaders?.FirstOrDefault(header => header.TenorPremiumsBandHeader != null)?.TenorPremiumsBandHeader;
        }

        /// <summary>
        /// Collects every live price band header into an array. The result is null when BandHeaders
        /// is unset.
        /// </summary>
        private LivePriceBandHeader[] LivePriceBandHeaders()
        {
            return ViewModel.BandHeaders?.Where(header => header.LivePriceBandHeader != null)
                .Select(header => header.LivePriceBandHeader)
                .ToArray();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Managed subscriptions and the dispatcher service are released only when disposing is
        /// true. Later calls return at once because of _disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposables.Dispose();
                _dispatcher.Dispose();
            }

            _disposed = true;
        }
    }
}
