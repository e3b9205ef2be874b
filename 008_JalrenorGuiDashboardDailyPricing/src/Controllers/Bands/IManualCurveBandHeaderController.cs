/*
 * Contract for a disposable controller that exposes a ManualCurveBandHeader view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface IManualCurveBandHeaderController : IDisposable
{
    ManualCurveBandHeader ViewModel { get; }
}
