/*
 * Gives consumers the FX-curve publisher row view model owned by a disposable controller.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Controllers;

public interface IFxCurvePublisherViewModelController : IDisposable
{
    public CurvePublisherViewModel ViewModel { get; }
}
