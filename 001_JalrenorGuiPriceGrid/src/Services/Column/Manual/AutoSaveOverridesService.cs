/*
 * Keeps a manual price band's auto-save option in step with its pending changes, and while
 * auto-save is on, runs the band's update-overrides command when the band allows it.
 * AttachBandInfo must run before SubscribeUpdates, which dereferences the band. The outer
 * subscriptions live in one composite, while the inner auto-save subscription sits in a
 * SerialDisposable and is swapped each time AutoSave toggles.
 */
using System;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class AutoSaveOverridesService : IAutoSaveOverridesService, IDisposable
{
    private readonly SerialDisposable _autoSaveDisposable = new();
    private          CompositeDisposable _disposables;
    private          ManualPriceBandInfo _bandInfo;
    private          bool _disposed;

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    [ExcludeFromCodeCoverage]
    ~AutoSaveOverridesService()
    {
        Dispose(disposing: false);
    }

    public void AttachBandInfo(ManualPriceBandInfo bandInfo) { _bandInfo = bandInfo; }

    public void SubscribeUpdates()
    {
        _disposables = new CompositeDisposable();

        // StartWith applies the current state at once. While auto-save is off, pending undoable
        // changes set CanAutoSave to false.
        _bandInfo.ObservePropertyChanged(vm => vm.CanUndoChanges)
                 .StartWith(_bandInfo)
                 .Where(vm => !vm.AutoSave)
                 .Select(vm => vm.CanUndoChanges)
                 .Subscribe(value =>
                  {
                      _bandInfo.CanAutoSave = !value;
                      _bandInfo.AutoSave    = false;
                  })
                 .AddTo(_disposables);

        _bandInfo.ObservePropertyChanged(vm => vm.AutoSave)
                 .StartWith(_bandInfo)
                 .Select(vm => vm.AutoSave)
                 .Subscribe(OnAutoSave)
                 .AddTo(_disposables);
    }

    public void UnsubscribeUpdates()
    {
        // Only the inner disposable is released, so the SerialDisposable itself can still be
        // reassigned after a later SubscribeUpdates.
        _autoSaveDisposable.Disposable?.Dispose();
        _disposables?.Dispose();
    }

    private void OnAutoSave(bool autoSave)
    {
        if (!autoSave)
        {
            _autoSaveDisposable.Disposable?.Dispose();

            return;
        }

        // Assigning to the SerialDisposable disposes any earlier auto-save subscription. Changes
        // made during a clipboard paste never trigger the command.
        _autoSaveDisposable.Disposable = _bandInfo
                                        .ObservePropertyChanged(vm => vm.CanUpdateOverrides)
                                        .Where(vm => vm.CanUpdateOverrides && !vm.IsPasteFromClipboard)
                                        .Subscribe(vm => { vm.UpdateOverridesCommand.Execute(null); });
    }

    /// <summary>
    /// On the finalizer path, only the flag is set and no subscriptions are touched.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _autoSaveDisposable.Dispose();
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
