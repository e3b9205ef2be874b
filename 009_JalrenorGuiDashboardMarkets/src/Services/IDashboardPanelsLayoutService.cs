/*
 * Applies the price grid and scratch pad visibility to a dashboard view model.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    using Jalrenor.Gui.Dashboard.Markets.ViewModels;

    internal interface IDashboardPanelsLayoutService
    {
        void UpdatePanelsDisplay(MarketsDashboardViewModel dashboard, bool showPriceGrid, bool showScratchPad);
    }
}
