/*
 * Gives consumers the curve-settings view model owned by a disposable controller.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Controllers;

public interface ICurveSettingsViewModelController : IDisposable
{
    CurveSettingsViewModel ViewModel { get; }
}
