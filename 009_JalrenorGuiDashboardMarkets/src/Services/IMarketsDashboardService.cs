/*
 * Builds, initializes and removes the content of one markets dashboard. Build is followed by
 * initialize.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    using System;
    using Jalrenor.Gui.Dashboard.Markets.ViewModels;
    using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;

    public interface IMarketsDashboardService : IDisposable
    {
        /// <summary>
        /// Returns the price grid toolbar. The controller listens to that toolbar for remove
        /// requests.
        /// </summary>
        PriceGridToolBarViewModel BuildNewDashboard(
            MarketsDashboardViewModel marketsDashboard,
            MarketsToolBarViewModel marketsToolBar, 
            int pageNumber);
        void InitializeDashboard();
        void RemoveDashboard(MarketsToolBarViewModel marketsToolBar);
    }
}
