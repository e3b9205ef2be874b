/*
 * Contract for a disposable controller that exposes a LivePriceBand view model and a settable
 * dispatcher service.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

public interface ILivePriceBandController : IDisposable
{
    LivePriceBand ViewModel { get; }
    
    IDispatcherExecutionService Dispatcher { get; set; }    
}
