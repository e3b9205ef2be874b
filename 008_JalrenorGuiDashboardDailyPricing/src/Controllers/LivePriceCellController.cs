/*
 * Exposes a live-price cell view model created once per controller instance.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

internal sealed class LivePriceCellController : ILivePriceCellController
{
    public LivePriceCell ViewModel { get; } = new();
}
