/*
 * Contract for a controller that exposes a TradeableSwitchBand view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface ITradeableSwitchBandController
{
    TradeableSwitchBand ViewModel { get; }
}
