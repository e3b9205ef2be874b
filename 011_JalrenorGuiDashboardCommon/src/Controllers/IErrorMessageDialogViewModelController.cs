/*
 * Disposable controller exposing a MessageErrorDialogViewModel.
 */
using Jalrenor.Gui.Dashboard.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.Common.Controllers;

public interface IErrorMessageDialogViewModelController : IDisposable {
    MessageErrorDialogViewModel ViewModel { get; }
}
