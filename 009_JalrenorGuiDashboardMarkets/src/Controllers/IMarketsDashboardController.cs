/*
 * Exposes the dashboard view model and ties its lifetime to Dispose.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Controllers
{
    using System;
    using Jalrenor.Gui.Dashboard.Markets.ViewModels;

    public interface IMarketsDashboardController: IDisposable
    {
        MarketsDashboardViewModel ViewModel { get; }
    }
}
