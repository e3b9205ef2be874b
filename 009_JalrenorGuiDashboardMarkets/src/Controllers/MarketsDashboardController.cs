/*
 * Builds, shows, renames and removes one markets dashboard page. Construction sets up the
 * confirmation dialog and the scratch-pad commands. It then waits for two one-shot conditions, the
 * page being loaded and the connection being up. Once both are met, it reads the saved settings
 * once on the dispatcher and builds the page. Subscriptions made while a page is live are kept in
 * SerialDisposable fields. Assigning a new subscription to one of them disposes the one it
 * replaces, so rebuilding after a removal never leaves two remove or rename handlers active.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Controllers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using Jalrenor.Gui.Common.Extensions;
    using Jalrenor.Gui.Common.Services;
    using Jalrenor.Gui.Dashboard.Common;
    using Jalrenor.Gui.Dashboard.Common.Services;
    using Jalrenor.Gui.Dashboard.Common.Services.Connection;
    using Jalrenor.Gui.Dashboard.Common.Services.Settings;
    using Jalrenor.Gui.Dashboard.Common.Settings;
    using Jalrenor.Gui.Dashboard.Common.ViewModels;
    using Jalrenor.Gui.Dashboard.Markets.Services;
    using Jalrenor.Gui.Dashboard.Markets.ViewModels;
    using Jalrenor.Gui.Dashboard.ScratchPad.Common;
    using Jalrenor.Gui.Dashboard.ScratchPad.Controllers;
    using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
    using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
    using Jalrenor.ServiceContracts;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Builds a markets dashboard page only when two things are true: its page number is among the
    /// loaded pages, and the connection has reached Connected or Reconnected.
    /// </summary>
    internal sealed class MarketsDashboardController : IMarketsDashboardController
    {
        public MarketsDashboardViewModel ViewModel { get; } = new()
        {
            MessageDialogPrompt = new MessageDialogPromptViewModel()
        };

        private readonly IDashboardSettingsService _dashboardSettingsService;
        private readonly IMarketsToolBarController _marketsToolBarController;
        private readonly IMarketsDashboardService _marketsDashboardService;

        private readonly ISchedulerProvider _schedulerProvider;
        private readonly CompositeDisposable _disposables = new();
        private readonly SerialDisposable _dashboardSettingsDisposable = new();
        private readonly SerialDisposable _dashboardNameDisposable = new();
        private readonly SerialDisposable _removeDashboardDisposable = new();
        private readonly ILogger _log;
        private bool _disposed;

        public MarketsDashboardController(
            IDashboardSettingsService dashboardSettingsService,
            IConnectionRunStateMonitor connectionRunStateMonitor,
            IPagesLoadedService pagesLoadedService,
            IMarketsToolBarController marketsToolBarController,
            IScratchPadHelpController scratchPadHelpController,
            IMarketsDashboardService marketsDashboardService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _dashboardSettingsService = dashboardSettingsService;
            _marketsToolBarController = marketsToolBarController;
            _marketsDashboardService = marketsDashboardService;
            _schedulerProvider = schedulerProvider;
            ViewModel.MessageDialogPrompt.Header = "Remove Markets Dashboard";
            ViewModel.MessageDialogPrompt.DialogMessages = ["Are you sure you wish to remove the Dashboard ?"];
            ViewModel.MessageDialogPrompt.DialogNoCommand = new(() => { ViewModel.MessageDialogPrompt.ShowDialog = false; });
            ViewModel.MessageDialogPrompt.DialogYesCommand = new(RemoveDashboard);
            ViewModel.ScratchPadHelp = scratchPadHelpController.ViewModel;
            ViewModel.ConfirmScratchPadNavigationCommand = new(OnConfirmScratchPadNavigation);
            ViewModel.ScratchPadHelpCommand = new(OnScratchPadHelpCommand);
            ViewModel.ScratchPadCancelHelpCommand = new(OnScratchPadCancelCommand);

            // PageNumber 0 is skipped. A null PagesLoaded value counts as not loaded. Example:
            // with PageNumber 3, PagesLoaded {1,2} gives false, and a later {1,2,3} gives true.
            // The true value passes through and ends the sequence.
            var pageLoadedObservable = ViewModel
                .ObservePropertyChanged(vm => vm.PageNumber)
                .Select(vm => vm.PageNumber)
                .Where(page => page != 0)
                .CombineLatest(pagesLoadedService.PagesLoaded,
                    (page, pages) => pages?.Contains(page) == true)
                .Where(value => value == true)
                .Take(1);

            // Only the first Connected or Reconnected state is used; later state changes are ignored.
            var connectionStateObservable = connectionRunStateMonitor.RunState.Where(state =>
                    state.In(SystemRunConnectState.Connected, SystemRunConnectState.Reconnected))
                .Take(1);

            // Each side ends after one value, so Zip fires at most once, after both have produced
            // a value, whichever came first.
            pageLoadedObservable.Zip(connectionStateObservable)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnDashboardReady())
                .AddTo(_disposables);

            // The filter compares against the page number current when the event arrives. A null
            // dashboard never matches. This handler rebuilds the page when a dashboard for the
            // same page is added after a removal.
            _dashboardSettingsService.DashboardAdded
                .Where(dashboard => dashboard?.PageNumber == ViewModel.PageNumber)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(OnPriceGridAddedAfterRemoval).AddTo(_disposables);
        }

        /// <summary>
        /// The finalizer only marks the instance disposed. Dispose(false) does not touch managed
        /// members.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~MarketsDashboardController()
        {
            Dispose(false);
        }

        /// <summary>
        /// These two properties are assigned after construction, so the constructor must not use
        /// them. Every use is in a command, a later callback or Dispose.
        /// </summary>
        [Inject]
        public IScratchPadInfoService ScratchPadInfoService { get; set; } = null!;

        [Inject]
        public IDashboardPanelsLayoutService DashboardPanelsLayoutService { get; set; } = null!;

        private void OnConfirmScratchPadNavigation()
        {
            ScratchPadInfoService.ConfirmScratchPadNavigation();
        }

        /// <summary>
        /// The service is told first, then the help panel on the view model is opened.
        /// </summary>
        private void OnScratchPadHelpCommand()
        {
            ScratchPadInfoService.ConfirmScratchPadHelp();
            ViewModel.ScratchPadHelp.ShowHelp = true;
        }

        private void OnScratchPadCancelCommand()
        {
            ScratchPadInfoService.CancelScratchPadHelp();
        }


        /// <summary>
        /// This is the re-add path. It builds directly from the incoming settings without cloning
        /// them.
        /// </summary>
        private void OnPriceGridAddedAfterRemoval(DashboardSettings settings)
        {
            GenerateDashboardFromSettings(settings);
        }

        /// <summary>
        /// The settings are subscribed to on the task pool. Only the first non-null collection is
        /// used, and it is handled back on the dispatcher.
        /// </summary>
        private void OnDashboardReady()
        {
            _dashboardSettingsService.DashboardSettings
                .SubscribeOn(_schedulerProvider.TaskPool)
                .Where(settings => settings != null)
                .Take(1)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(OnDashboardSettingsCollection).AddTo(_disposables);
        }

        /// <summary>
        /// This method runs at most once per controller, because it sits behind two Take(1) chains.
        /// That is why the layout and scratch-pad subscriptions below are made only once.
        /// </summary>
        private void OnDashboardSettingsCollection(DashboardSettingsCollection dashboardSettings)
        {
            // Any leftover grid, scratch pad and rename subscription are cleared before building.
            ClearPriceGrid();

            // The page's entry is cloned, so the build works on a copy rather than the item held
            // in the collection. If there is no entry for this page, the result is null.
            var settingsClone = (DashboardSettings?)dashboardSettings.DashboardSettings
                .Find(d => d.PageNumber == ViewModel.PageNumber)?.Clone();

            if (settingsClone != null)
            {
                _log.Info(
                    $"Page [{ViewModel.PageNumber}] : Generating Price Grid from Settings with Columns [{settingsClone.PriceGridSettings?.PriceColumnSettings?.Count}] ");
                GenerateDashboardFromSettings(settingsClone);
            }
            else if (ViewModel.PageNumber == 1)
            {
                // Only page 1 is built from defaults when it has no saved settings. Any other page
                // without settings stays unbuilt.
                _log.Info($"Page [{ViewModel.PageNumber}] : Generating Price Grid with Settings not Available");
                GeneratePriceGridFromDefaultSettings(ViewModel.PageNumber);
            }

            // Every later change to either panel flag is written back to the settings for this
            // page.
            ViewModel.ObservePropertiesChanged(vm => vm.ShowPriceGridPanel, vm => vm.ShowScratchPadPanel)
                .Subscribe(vm =>
                {
                    _dashboardSettingsService.UpdateLayout(vm.ShowPriceGridPanel, vm.ShowScratchPadPanel,
                        vm.PageNumber);
                }).AddTo(_disposables);


            // The dashboard is attached before the popup streams are subscribed to. Each stream
            // drives one expander-popup flag on the view model.
            ScratchPadInfoService.AttachMarketsDashboard(ViewModel);
            ScratchPadInfoService.ShowScratchPadNavigationPopup
                .Subscribe(value => { ViewModel.ShowPriceGridExpanderPopup = value; }).AddTo(_disposables);
            ScratchPadInfoService.ShowScratchPadHelpPopup
                .Subscribe(value => { ViewModel.ShowScratchPadExpanderPopup = value; }).AddTo(_disposables);
        }

        /// <summary>
        /// Building comes before initializing, so the service's initialization and the panel layout
        /// apply to the new page.
        /// </summary>
        private void GenerateDashboardFromSettings(DashboardSettings settings)
        {
            BuildNewDashboard(settings.PageNumber, settings.Name);
            InitializeDashboard(settings.ShowPriceGridPanel, settings.ShowScratchPadPanel);
            _log.Info($"Created Dashboard Page {settings.PageNumber} - {settings.Name}");
        }

        /// <summary>
        /// The default page gets the standard name and default stored settings. It shows the price
        /// grid with the scratch pad hidden.
        /// </summary>
        private void GeneratePriceGridFromDefaultSettings(int pageNumber)
        {
            BuildNewDashboard(pageNumber, Headers.PriceDashboard);
            _dashboardSettingsService.InitializeWithDefaultSettings(pageNumber);
            InitializeDashboard(true, false);
            _log.Info($"Created Dashboard Page (no settings) {pageNumber}");
        }

        /// <summary>
        /// The dashboard service builds the page and returns the toolbar that raises remove
        /// requests.
        /// </summary>
        private void BuildNewDashboard(int pageNumber, string name)
        {
            PriceGridToolBarViewModel priceGridToolBar =
                _marketsDashboardService.BuildNewDashboard(ViewModel, _marketsToolBarController.ViewModel, pageNumber);
            ViewModel.DashboardName = name;
            // Assigning here disposes the previous remove subscription, if there is one.
            _removeDashboardDisposable.Disposable = priceGridToolBar.OnRemoveDashboard()
                .Subscribe(_ => OnRemoveDashboard());
        }

        /// <summary>
        /// The content and dashboard flags are set only after the service and layout updates. The
        /// rename subscription is created last and saves each new name under the current page
        /// number.
        /// </summary>
        private void InitializeDashboard(bool showPriceGrid, bool showScratchPad)
        {
            _marketsDashboardService.InitializeDashboard();
            DashboardPanelsLayoutService.UpdatePanelsDisplay(ViewModel, showPriceGrid, showScratchPad);
            ViewModel.ShowPriceGridContent = true;
            ViewModel.ShowDashboard = true;

            _dashboardNameDisposable.Disposable = ViewModel.ObservePropertyChanged(vm => vm.DashboardName)
                .Subscribe(_ =>
                {
                    _dashboardSettingsService.UpdateDashboardName(ViewModel.DashboardName, ViewModel.PageNumber);
                });
        }

        /// <summary>
        /// A loaded price grid needs confirmation through the dialog, whose Yes command calls
        /// RemoveDashboard. Otherwise the page is removed at once.
        /// </summary>
        private void OnRemoveDashboard()
        {
            if (ViewModel.PriceGrid.PriceGridLoaded)
            {
                ViewModel.MessageDialogPrompt.ShowDialog = true;
            }
            else
            {
                RemoveDashboard();
            }
        }

        /// <summary>
        /// The remove subscription is dropped first, then the stored settings, then the service
        /// state, and finally the view is cleared. The page can come back later through
        /// DashboardAdded.
        /// </summary>
        private void RemoveDashboard()
        {
            _log.Info($"Remove Dashboard Page {ViewModel.PageNumber} - {ViewModel.DashboardName}");
            _removeDashboardDisposable.Disposable?.Dispose();
            _dashboardSettingsService.RemoveDashboard(ViewModel.PageNumber);
            _marketsDashboardService.RemoveDashboard(_marketsToolBarController.ViewModel);
            ClearPriceGrid();
        }

        /// <summary>
        /// After this runs, renames are no longer saved and the dialog is closed. ShowDashboard is
        /// not changed here.
        /// </summary>
        private void ClearPriceGrid()
        {
            ViewModel.ShowPriceGridContent = false;
            ViewModel.PriceGrid = null;

            // The scratch pad's worksheet bindings are told to clear before the scratch pad is
            // detached from the view model.
            if (ViewModel.ScratchPad != null)
            {
                ViewModel.ScratchPad.WorksheetDataBindingsUpdate =
                    new WorksheetDataBindingsUpdate(WorksheetDataBindingsUpdateAction.Clear);

                ViewModel.ScratchPad = null;
            }

            _dashboardNameDisposable.Disposable?.Dispose();
            ViewModel.MessageDialogPrompt.ShowDialog = false;
        }

        /// <summary>
        /// The finalizer is suppressed before cleanup, following the usual dispose pattern.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Managed subscriptions and services are disposed only on an explicit Dispose, never
            // from the finalizer.
            if (disposing)
            {
                _disposables.Dispose();
                _dashboardSettingsDisposable?.Dispose();
                _removeDashboardDisposable.Disposable?.Dispose();
                _dashboardNameDisposable.Dispose();
                _marketsDashboardService.Dispose();
                ScratchPadInfoService.Dispose();
            }

            _disposed = true;
        }
    }
}
