/*
 * Gives consumers the price-curve publisher row view model; PriceCurvePublisherViewModelController
 * below implements it.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Controllers;

public interface IPriceCurvePublisherViewModelController : IDisposable
{
    public CurvePublisherViewModel ViewModel { get; }
}
