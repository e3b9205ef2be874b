/*
 * Contract for a disposable controller that exposes a ManualOverridesBand view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface IManualOverridesBandController : IDisposable
{
    ManualOverridesBand ViewModel { get; }
}
