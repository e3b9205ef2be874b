/*
 * Pairs a ShowDialog call with an OnShowDialog stream of the same argument type.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IErrorMessageDialogService : IDisposable {
    void ShowDialog(ErrorMessageDialogArgs args);

    IObservable<ErrorMessageDialogArgs> OnShowDialog { get; }
}
