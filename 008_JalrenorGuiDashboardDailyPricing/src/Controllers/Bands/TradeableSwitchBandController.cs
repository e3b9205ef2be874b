/*
 * Controller that only creates and exposes a TradeableSwitchBand view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal class TradeableSwitchBandController : ITradeableSwitchBandController
{
    public TradeableSwitchBand ViewModel { get; } = new TradeableSwitchBand();
}
