/*
 * Relays dialog requests: ShowDialog pushes its args into a subject that OnShowDialog exposes, so
 * only current subscribers receive them. After Dispose the subject is disposed and set to null,
 * ShowDialog does nothing, and OnShowDialog returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Dashboard.Common.Services;

public class ErrorMessageDialogService : IErrorMessageDialogService
{
    private Subject<ErrorMessageDialogArgs> _dialog = new();

    public void ShowDialog(ErrorMessageDialogArgs args)
    {
        _dialog?.OnNext(args);
    }

    public IObservable<ErrorMessageDialogArgs> OnShowDialog=> _dialog;

    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~ErrorMessageDialogService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _dialog?.Dispose();
            _dialog = null;
        }

        _disposed = true;
    }
}
