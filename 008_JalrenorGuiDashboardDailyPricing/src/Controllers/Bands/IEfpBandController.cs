/*
 * Contract for a controller that exposes an EfpBand view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface IEfpBandController
{
    EfpBand ViewModel { get; }
}
