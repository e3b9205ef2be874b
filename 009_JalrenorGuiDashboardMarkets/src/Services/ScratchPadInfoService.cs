/*
 * Works out when the scratch-pad navigation popup and the help popup should show, and publishes
 * each result as a boolean stream. AttachMarketsDashboard builds reactive pipelines from the
 * dashboard view model's property changes, the current page number and the confirmation service's
 * streams, and pushes their results into two subjects. The confirm and cancel methods pass through
 * to the confirmation service; its stream then emits true, and that hides the popup. The
 * subscriptions live in a CompositeDisposable until Dispose.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;

namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    /// <summary>
    /// A singleton service that handles event information popups for scratch pads.
    /// </summary>
    internal sealed class ScratchPadInfoService : IScratchPadInfoService
    {
        private readonly IPagesLoadedService _pagesLoadedService;

        private readonly IScratchPadInfoConfirmationService _confirmationService;

        /// <summary>
        /// They start false, so no popup shows before a dashboard is attached, and they replay the
        /// latest value to new subscribers.
        /// </summary>
        private readonly BehaviorSubject<bool> _showScratchPadNavigationPopup = new BehaviorSubject<bool>(false);
        private readonly BehaviorSubject<bool> _showScratchPadHelpPopup = new BehaviorSubject<bool>(false);
        
        /// <summary>
        /// Each AttachMarketsDashboard call adds two subscriptions here; they are released only by
        /// Dispose.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private bool _disposed;

        //_____________________________________________________________________

        /// <summary>
        /// Constructs an instance based on the given parameters.
        /// </summary>
        /// <param name="pagesLoadedService"></param>
        /// <param name="confirmationService"></param>
        public ScratchPadInfoService(IPagesLoadedService pagesLoadedService,
                                     IScratchPadInfoConfirmationService confirmationService)
        {
            _pagesLoadedService = pagesLoadedService;

            _confirmationService = confirmationService;
        }

        //_____________________________________________________________________
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        ~ScratchPadInfoService()
        {
            Dispose(false);
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public IObservable<bool> ShowScratchPadNavigationPopup => _showScratchPadNavigationPopup.AsObservable();

        //_____________________________________________________________________

        /// <inheritdoc />
        public IObservable<bool> ShowScratchPadHelpPopup => _showScratchPadHelpPopup.AsObservable();

        //_____________________________________________________________________

        /// <inheritdoc />
        public void ConfirmScratchPadNavigation()
        {
            // The popup is hidden by the true that the confirmation service then emits, not by a
            // change made here.
            _confirmationService.ConfirmNavigation();
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void ConfirmScratchPadHelp()
        {
            _confirmationService.ConfirmHelp();
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void CancelScratchPadHelp()
        {
            _confirmationService.CancelHelp();
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void AttachMarketsDashboard(MarketsDashboardViewModel marketsDashboard)
        {
            // Follows each build of the page: while its price grid, filter or display settings
            // are missing (an empty page, or between a removal and a re-add) no popup shows.
            IObservable<MarketsDashboardViewModel> built = marketsDashboard
                .ObservePropertiesChanged(vm => vm.PriceGrid, vm => vm.MarketsFilter, vm => vm.GridDisplaySettings)
                .StartWith(marketsDashboard);

            // For each emission of the dashboard, a page whose three view models are all present
            // gets the given observation, and any other page gets a single false. Switch drops the
            // previous inner subscription, so streams of replaced view models stop counting. For
            // example, setting PriceGrid to null emits false at once. DistinctUntilChanged passes
            // on only real changes.
            IObservable<bool> Popup(Func<IObservable<bool>, MarketsDashboardViewModel, IObservable<bool>> observe) => built
                .Select(vm => vm.PriceGrid != null && vm.MarketsFilter != null && vm.GridDisplaySettings != null
                    ? observe(ObserveDashboardReady(vm), vm)
                    : Observable.Return(false))
                .Switch()
                .DistinctUntilChanged();

            // Both popups use the same built stream, but each Subscribe starts its own pipeline;
            // the subscriptions are added to _disposables.
            Popup(ObserveShowScratchPadNavigation).Subscribe(_showScratchPadNavigationPopup.OnNext).AddTo(_disposables);
            Popup(ObserveShowScratchPadHelp).Subscribe(_showScratchPadHelpPopup.OnNext).AddTo(_disposables);
        }

        //_____________________________________________________________________

        private IObservable<bool> ObserveDashboardReady(MarketsDashboardViewModel marketsDashboard)
        {
            //Wait until the page page is current
            IObservable<bool> isPageCurrent = _pagesLoadedService.CurrentPageNumber.Select(pageNumber => pageNumber == marketsDashboard.PageNumber);

            //Wait until the opening of the market filter form and grid display settings is complete
            IObservable<bool> isPageMarketsFilterOpening = marketsDashboard
                                                          .MarketsFilter
                                                          .ObservePropertyChanged(f => f.ShowDialog)
                                                          .StartWith(marketsDashboard.MarketsFilter)
                                                          .Select(f => f.ShowDialog);

            // StartWith makes both dialog streams emit at once, so only the page-number stream can
            // hold back the first combined value.
            IObservable<bool> isPageGridDisplaySettingsOpening = marketsDashboard
                                                                .GridDisplaySettings
                                                                .ObservePropertyChanged(f => f.ShowDialog)
                                                                .StartWith(marketsDashboard.GridDisplaySettings)
                                                                .Select(f => f.ShowDialog);

            // True only while this page is current and neither dialog is open. For example:
            // current page 2, dashboard page 2, both dialogs closed gives true; opening the filter
            // dialog makes it false.
            return Observable.CombineLatest(isPageCurrent,
                                            isPageMarketsFilterOpening, isPageGridDisplaySettingsOpening,
                                            (p, f, s) => p && !f && !s);
        }

        //_____________________________________________________________________

        private IObservable<bool> ObserveShowScratchPadNavigation(IObservable<bool> dashboardReady, MarketsDashboardViewModel marketsDashboard)
        {
            //Wait until the price grid has loaded completely
            IObservable<bool> isPriceGridLoading = marketsDashboard
                                                  .PriceGrid
                                                  .ObservePropertyChanged(vm => vm.IsBusy)
                                                  .StartWith(marketsDashboard.PriceGrid)
                                                  .Select(vm => vm.IsBusy);

            // The grid counts as ready only while the dashboard is ready and the grid is not busy;
            // for example, IsBusy going true turns this false.
            IObservable<bool> isPriceGridReady = Observable.CombineLatest(dashboardReady, isPriceGridLoading,
                                                                          (d, b) => d && !b);

            //Wait until the price grid panel is showing
            IObservable<bool> isPriceGridPanelShowing = marketsDashboard
                                                       .ObservePropertyChanged(vm => vm.ShowPriceGridPanel)
                                                       .StartWith(marketsDashboard)
                                                       .Select(vm => vm.ShowPriceGridPanel);

            // The navigation popup also needs the price grid panel to be showing and navigation
            // not yet confirmed.
            return ObserveShowPopup(isPriceGridReady, isPriceGridPanelShowing, _confirmationService.ScratchPadNavigationConfirmed);
        }

        //_____________________________________________________________________

        private IObservable<bool> ObserveShowScratchPadHelp(IObservable<bool> dashboardReady, MarketsDashboardViewModel marketsDashboard)
        {
            //Wait until the scratch pad panel is showing
            IObservable<bool> isScratchPadPanelShowing = marketsDashboard
                                                        .ObservePropertyChanged(vm => vm.ShowScratchPadPanel)
                                                        .StartWith(marketsDashboard)
                                                        .Select(vm => vm.ShowScratchPadPanel);

            // Unlike navigation, the help popup does not wait for the price grid's busy state; it
            // only needs the scratch pad panel to be showing.
            return ObserveShowPopup(dashboardReady, isScratchPadPanelShowing, _confirmationService.ScratchPadHelpConfirmed);
        }

        //_____________________________________________________________________

        private static IObservable<bool> ObserveShowPopup(IObservable<bool> dashboardReady, 
                                                          IObservable<bool> showPanel,
                                                          IObservable<bool?> popupConfirmed)
        {
            //Wait until the event information popup has been shown or declined
            IObservable<bool> isPopupConfirmed = popupConfirmed.Where(c => c is not null).Select(c => c!.Value);

            // Null confirmation values are filtered out, so nothing is emitted until the
            // confirmation state is known. Once a confirm or cancel completes that stream with
            // true, CombineLatest keeps using that last true and yields false. For example: ready
            // true, panel true, confirmed false gives true; after confirming it gives false.
            return Observable.CombineLatest(dashboardReady, showPanel, isPopupConfirmed,
                                            (l, p, c) => l & p && !c);
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        //_____________________________________________________________________

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Ends every attached pipeline; the two subjects are not completed.
            if (disposing) _disposables.Dispose();

            _disposed = true;
        }

        //_____________________________________________________________________

        private void ConfirmDashboardNavigation(MarketsDashboardViewModel marketsDashboard)
        {
            _confirmationService.ConfirmNavigation();
        }
    }
}
