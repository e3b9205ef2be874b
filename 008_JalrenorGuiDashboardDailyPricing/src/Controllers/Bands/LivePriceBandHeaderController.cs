/*
 * Exposes a live-price band header view model, created with the controller and never replaced.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal class LivePriceBandHeaderController : ILivePriceBandHeaderController
{
    public LivePriceBandHeader ViewModel { get; } = new();
}
