/*
 * Contract for a disposable controller that exposes a TenorPremiumsBandHeader view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface ITenorPremiumsBandHeaderController : IDisposable
{
    TenorPremiumsBandHeader ViewModel { get; }
}
