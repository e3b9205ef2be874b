/*
 * Contract for a disposable controller that exposes the daily pricing view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

public interface IDailyPricingViewModelController : IDisposable
{
    DailyPricingViewModel ViewModel { get; }
}
