/*
 * Exposes the footer view model; implementers are disposable.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

public interface IFooterViewModelController : IDisposable
{
    FooterViewModel ViewModel { get; }
}
