/*
 * Contract for a disposable controller that exposes one daily price row view model.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

public interface IDailyPriceRowViewModelController: IDisposable
{
    DailyPriceRowViewModel ViewModel { get; }
}
