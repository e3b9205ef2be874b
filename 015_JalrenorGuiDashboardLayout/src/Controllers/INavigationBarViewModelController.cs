/*
 * Exposes the navigation bar view model; implementers are disposable.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

public interface INavigationBarViewModelController : IDisposable
{
    NavigationBarViewModel ViewModel { get; }
}
