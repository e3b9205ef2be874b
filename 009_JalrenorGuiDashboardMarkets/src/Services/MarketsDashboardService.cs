/*
 * Builds and tears down one markets dashboard page at a time. BuildNewDashboard creates the
 * filter, price grid, display-settings and scratch-pad controllers from injected factories, places
 * their view models on the dashboard view model and gives all three of the first a single shared
 * toolbar. InitializeDashboard must run afterwards: it reads the page number back from that
 * toolbar, creates the data and settings services, and initialises them and the controllers in a
 * fixed order. RemoveDashboard finds the page's toolbar by that page number, removes it, then
 * disposes the page's objects and nulls their fields. The constructor-supplied curves service and
 * clipboard are passed on to both the price grid and the scratch pad.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;
using Jalrenor.Gui.Dashboard.ScratchPad.Controllers;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.Markets.Common.Controllers;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;
using Jalrenor.Gui.PriceGrid.Controllers;
using Jalrenor.Gui.PriceGrid.Controllers.Display;
using Jalrenor.Gui.PriceGrid.Services;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    /// <summary>
    /// A singleton service that serves to load and reload the data for the page dashboard in Jalrenor.Gui.
    /// </summary>
    internal sealed class MarketsDashboardService : IMarketsDashboardService
    {
        /// <summary>
        /// Received once through the constructor and handed unchanged to both the price grid and
        /// the scratch pad controllers, so the two share them; this class never disposes them.
        /// </summary>
        private readonly IScratchPadPriceCurvesService _scratchPadPriceCurvesService;
        private readonly IScratchPadClipboard _scratchPadClipboard;

        /// <summary>
        /// Per-page objects: set by BuildNewDashboard or InitializeDashboard and set back to null
        /// by RemoveDashboard, which is why every teardown call uses the null-conditional operator.
        /// </summary>
        private IUserMarketsUpdateReasonService? _userMarketsUpdateReasonService;
        private IUserMarketsWithSettingsService? _userMarketsWithSettingsService;
        private IUserMarketsUpdateSettingsService? _userMarketsUpdateSettingsService;
        private IPriceGridLoadService? _priceGridLoadService;
        private IMarketsFilterViewModelController? _marketsFilterController;
        private ITenorPriceRowDataSource? _tenorPriceRowDataSource;
        private IPriceGridViewModelController? _priceGridController;
        private IRemovePriceBandService? _removePriceBandService;
        private IGridDisplaySettingsController? _gridDisplaySettingsController;
        private IScratchPadFormatSettingsService? _scratchPadFormatSettingsService;
        private IScratchPadController? _scratchPadController;
        /// <summary>
        /// True only once InitializeScratchPad has run to its end; guards scratch-pad teardown in
        /// both RemoveDashboard and Dispose.
        /// </summary>
        private bool _scratchPadInitialized;
        private bool _disposed;

        /// <summary>
        /// Constructs an instance based on the given parameters.
        /// </summary>
        /// <param name="scratchPadPriceCurvesService"></param>
        /// <param name="scratchPadClipboard"></param>
        public MarketsDashboardService(IScratchPadPriceCurvesService scratchPadPriceCurvesService,
                                   IScratchPadClipboard scratchPadClipboard)
        {
            _scratchPadPriceCurvesService = scratchPadPriceCurvesService;
            _scratchPadClipboard = scratchPadClipboard;
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        ~MarketsDashboardService() 
        {
            // Passes false, so the finalizer touches no other object and only sets the disposed
            // flag.
            Dispose(false);
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<ITenorPriceRowDataSource> TenorPriceRowDataSourceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IRemovePriceBandService> RemovePriceBandServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IUserMarketsWithSettingsService> UserMarketsWithSettingsServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IUserMarketsUpdateReasonService> UserMarketsFilterUpdateReasonServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IManualFilterChangedService> ManualFilterChangedServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IUserMarketsUpdateSettingsService> UserMarketsUpdateSettingsServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IPriceGridLoadService> PriceGridLoadServiceFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IMarketsFilterViewModelController> MarketsFilterFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IPriceGridViewModelController> PriceGridFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IGridDisplaySettingsController> GridDisplaySettingsControllerFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IScratchPadController> ScratchPadFactory { get; set; } = null!;
        
        //_____________________________________________________________________

        /// <inheritdoc />
        [Inject]
        public IServiceFactory<IScratchPadFormatSettingsService> ScratchPadFormatSettingsFactory { get; set; } = null!;

        //_____________________________________________________________________

        /// <inheritdoc />
        public PriceGridToolBarViewModel BuildNewDashboard(MarketsDashboardViewModel marketsDashboard,
                                                           MarketsToolBarViewModel  marketsToolBar,
                                                           int                      pageNumber)
        {
            // Each controller is kept in a field and its view model is placed on the dashboard;
            // all three of the filter, grid and display-settings controllers must exist before
            // AssignPriceGridToolBar, which dereferences them.
            _marketsFilterController = MarketsFilterFactory.Create();
            marketsDashboard.MarketsFilter = _marketsFilterController.ViewModel;

            _priceGridController = PriceGridFactory.Create();
            marketsDashboard.PriceGrid = _priceGridController.ViewModel;

            _gridDisplaySettingsController = GridDisplaySettingsControllerFactory.Create();
            marketsDashboard.GridDisplaySettings = _gridDisplaySettingsController.ViewModel;

            _scratchPadController = ScratchPadFactory.Create();
            marketsDashboard.ScratchPad = _scratchPadController.ViewModel;

            // The price grid's own toolbar becomes the page's shared toolbar and is also the value
            // returned.
            AssignPriceGridToolBar(_priceGridController.ViewModel.ToolBar, marketsToolBar, pageNumber);

            return _priceGridController.ViewModel.ToolBar;
        }

        //_____________________________________________________________________

        private void AssignPriceGridToolBar(PriceGridToolBarViewModel priceGridToolBar,
                                            MarketsToolBarViewModel   marketsToolBar,
                                            int                       pageNumber)
        {
            // For example, page 3 gives a toolbar with PageNumber 3 that is appended and selected;
            // InitializeDashboard and RemoveDashboard later recover the page by that same number
            // 3.
            priceGridToolBar.PageNumber = pageNumber;
            marketsToolBar.PriceGridToolBars.Add(priceGridToolBar);
            marketsToolBar.SelectedToolBar = priceGridToolBar;

            // The same toolbar instance is assigned to the filter, grid and display-settings view
            // models, so all three see one page number and one toolbar state.
            _marketsFilterController!.ViewModel.ToolBar = priceGridToolBar;
            _priceGridController!.ViewModel.ToolBar = priceGridToolBar;
            _gridDisplaySettingsController!.ViewModel.ToolBar = priceGridToolBar;
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void InitializeDashboard()
        {
            // Read from the toolbar set in BuildNewDashboard; without that call
            // _priceGridController is null and this line throws NullReferenceException.
            int pageNumber = _priceGridController!.ViewModel.ToolBar.PageNumber;

            _tenorPriceRowDataSource = TenorPriceRowDataSourceFactory.Create();
            _removePriceBandService = RemovePriceBandServiceFactory.Create();
            // Kept only as a local: it is passed to the user-markets settings service and later to
            // the filter controller, and this class never disposes it.
            var manualFilterChangedService = ManualFilterChangedServiceFactory.Create();

            _userMarketsWithSettingsService = UserMarketsWithSettingsServiceFactory.Create();
            _userMarketsUpdateReasonService = UserMarketsFilterUpdateReasonServiceFactory.Create();
            _userMarketsUpdateSettingsService = UserMarketsUpdateSettingsServiceFactory.Create();
            _priceGridLoadService = PriceGridLoadServiceFactory.Create();

            _scratchPadFormatSettingsService = ScratchPadFormatSettingsFactory.Create();

            // The filter controller's data source links the user's market settings to the filter
            // for this page.
            _userMarketsWithSettingsService.Initialize(pageNumber, 
                                                       _marketsFilterController!.DataSource, 
                                                       manualFilterChangedService,
                                                       _removePriceBandService);

            // The display-settings view model is attached to the grid before the grid controller
            // is initialised.
            _priceGridController!.ViewModel.GridDisplaySettings = _gridDisplaySettingsController!.ViewModel;

            // LoadGrid is passed as a method-group delegate, so the grid reaches the load service
            // through it rather than holding the service.
            _priceGridController.Initialize(pageNumber,
                                            _tenorPriceRowDataSource, 
                                            _removePriceBandService, 
                                            _scratchPadPriceCurvesService, 
                                            _scratchPadClipboard,
                                            _priceGridLoadService.LoadGrid);

            // Runs after the grid is initialised and gives the scratch pad the same tenor price
            // row data source as the grid.
            InitializeScratchPad(pageNumber);

            // UserMarketsFilter is read before the update reason service is initialised, so the
            // load service receives whatever that property holds at this point; the filter
            // controller is initialised last, after every service it depends on.
            _priceGridLoadService.Initialize(_userMarketsUpdateReasonService.UserMarketsFilter, pageNumber);
            _userMarketsUpdateReasonService.Initialize(_userMarketsWithSettingsService);
            _userMarketsUpdateSettingsService.Initialize(_userMarketsUpdateReasonService, pageNumber);
            _marketsFilterController.Initialize(_userMarketsWithSettingsService, manualFilterChangedService);
        }

        //_____________________________________________________________________

        private void InitializeScratchPad(int                       pageNumber)
        {
            // Format settings are initialised with the page number before being handed to the
            // scratch-pad controller.
            _scratchPadFormatSettingsService!.Initialize(pageNumber);

            _scratchPadController!.Initialize(pageNumber, 
                                              _tenorPriceRowDataSource,
                                              _scratchPadFormatSettingsService,
                                              _scratchPadPriceCurvesService, 
                                              _scratchPadClipboard);

            // Set only after both Initialize calls return; if either throws, the flag stays false
            // and teardown skips the scratch pad.
            _scratchPadInitialized = true;
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void RemoveDashboard(MarketsToolBarViewModel marketsToolBar)
        {
            // First throws InvalidOperationException when no toolbar carries this page number, so
            // the page's toolbar must still be in the list when this runs.
            var toolBar = marketsToolBar.PriceGridToolBars
                                        .First(tb => tb.PageNumber == _priceGridController!.ViewModel.ToolBar.PageNumber);

            marketsToolBar.PriceGridToolBars.Remove(toolBar);

            // Each object is disposed and then its field is nulled, so a later Dispose call, which
            // checks each field with ?., skips what was already disposed here.
            _userMarketsWithSettingsService?.Dispose();
            _userMarketsWithSettingsService = null;

            _userMarketsUpdateReasonService?.Dispose();
            _userMarketsUpdateReasonService = null;

            _priceGridLoadService?.Dispose();
            _priceGridLoadService = null;

            _marketsFilterController?.Dispose();
            _marketsFilterController = null;

            _userMarketsUpdateSettingsService?.Dispose();
            _userMarketsUpdateSettingsService = null;

            _priceGridController?.Dispose();
            _priceGridController = null;

            _removePriceBandService?.Dispose();
            _removePriceBandService = null;

            _gridDisplaySettingsController?.Dispose();
            _gridDisplaySettingsController = null;

            _tenorPriceRowDataSource?.Dispose();
            _tenorPriceRowDataSource = null;

            // The format settings are deleted before they are disposed, and only when the scratch
            // pad was fully initialised.
            if (_scratchPadInitialized)
            {
                _scratchPadFormatSettingsService?.DeleteSettings();
                _scratchPadFormatSettingsService?.Dispose();

                _scratchPadController?.Dispose();
                _scratchPadController = null;
            }
        }

        //_____________________________________________________________________

        /// <inheritdoc />
        public void Dispose()
        {
            // Finalization is suppressed before Dispose(true) runs.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        //_____________________________________________________________________

        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, and the finalizer after a Dispose, no-ops.
            if (_disposed) return;

            // Other objects are disposed only on the explicit Dispose path; the finalizer path
            // only sets the flag.
            if (disposing)
            {
                _userMarketsUpdateReasonService?.Dispose();
                _marketsFilterController?.Dispose();
                _userMarketsWithSettingsService?.Dispose();
                _userMarketsUpdateSettingsService?.Dispose();
                _priceGridController?.Dispose();
                _removePriceBandService?.Dispose();
                _gridDisplaySettingsController?.Dispose();
                _tenorPriceRowDataSource?.Dispose();
                
                // The same guard as in RemoveDashboard: the scratch-pad objects are disposed only
                // after a completed InitializeScratchPad.
                if (_scratchPadInitialized)
                {
                    _scratchPadFormatSettingsService?.Dispose();
                    _scratchPadController?.Dispose();
                }
            }

            _disposed = true;
        }

        //_____________________________________________________________________
    }
}
