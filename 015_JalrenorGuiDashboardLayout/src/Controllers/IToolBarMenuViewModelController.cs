/*
 * Exposes the toolbar menu view model; implementers are disposable.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

public interface IToolBarMenuViewModelController : IDisposable
{
    ToolBarMenuViewModel ViewModel { get; }
}
