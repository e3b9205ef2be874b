/*
 * Carries info-panel signals without any view model: SetShowInfo fires a ShowInfo event, and
 * SetInfoOpenState publishes the open state, which new subscribers receive starting from false.
 * Dispose releases both subjects and sets them to null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public sealed class InfoToolBarService : IInfoToolBarService
{
    private bool _disposed;
    private Subject<Unit> _showInfo = new();
    private BehaviorSubject<bool> _infoOpenState = new(false);

    [ExcludeFromCodeCoverage]
    ~InfoToolBarService()
    {
        Dispose(false);
    }

    public IObservable<Unit> ShowInfo => _showInfo.AsObservable();

    /// <summary>
    /// After Dispose the subject is null, so the null-conditional turns this call into a no-op.
    /// </summary>
    public void SetShowInfo() => _showInfo?.OnNext(Unit.Default);
    
    public IObservable<bool> InfoOpenState => _infoOpenState.AsObservable();

    public void SetInfoOpenState(bool value) => _infoOpenState?.OnNext(value);

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // The subjects are disposed only on an explicit Dispose; the finalizer path just sets
            // the flag.
            _showInfo?.Dispose();
            _showInfo = null;

            _infoOpenState?.Dispose();
            _infoOpenState = null;
        }

        _disposed = true;
    }
}
