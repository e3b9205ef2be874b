/*
 * Exposes the toolbar menu progress view model; implementers are disposable.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

public interface IToolBarMenuProgressViewModelController : IDisposable
{
    ToolBarMenuProgressViewModel ViewModel { get; }
}
