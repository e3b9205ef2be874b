/*
 * Exposes the premiums editor view model that a controller owns, and makes the controller
 * disposable.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Controllers;

public interface IPremiumsEditorViewModelController : IDisposable
{
    PremiumsEditorViewModel ViewModel { get; }
}
