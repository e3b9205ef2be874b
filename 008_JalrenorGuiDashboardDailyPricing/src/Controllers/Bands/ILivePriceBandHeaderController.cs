/*
 * Contract for a controller that exposes a LivePriceBandHeader view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface ILivePriceBandHeaderController
{
    LivePriceBandHeader ViewModel { get; }
}
