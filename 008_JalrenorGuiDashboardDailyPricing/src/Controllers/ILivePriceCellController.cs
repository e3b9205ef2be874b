/*
 * Contract for a controller that exposes a LivePriceCell view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

public interface ILivePriceCellController
{
    LivePriceCell ViewModel { get; }
}
