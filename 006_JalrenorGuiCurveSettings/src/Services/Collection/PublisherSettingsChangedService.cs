/*
 * Sets the settings view model's HasChanges flag from whether any curve publisher reports
 * HasChanged. Attach must run before the first emission, because the handler writes through the
 * attached view model. AutoRefresh re-emits when any item's HasChanged property changes.
 * ToCollection then hands over the full current list, so the flag is recomputed across all
 * publishers.
 */
using DynamicData;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

internal sealed class PublisherSettingsChangedService : IPublisherSettingsChangedService
{
    private readonly SerialDisposable _disposable = new();
    private CurveSettingsViewModel? _curveSettings;
    private bool _disposed;

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~PublisherSettingsChangedService()
    {
        Dispose(false);
    }

    public void Attach(CurveSettingsViewModel curveSettings)
    {
        _curveSettings = curveSettings;
    }

    public void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers)
    {
        // Assigning to the SerialDisposable disposes the previous subscription, so resubscribing
        // replaces it instead of adding another.
        _disposable.Disposable = curvePublishers
            .AutoRefresh(i => i.HasChanged)
            .ToCollection()
            .Subscribe(OnHasChanged);
    }

    public void UnsubscribeUpdates()
    {
        _disposable.Disposable?.Dispose();
    }

    private void OnHasChanged(IEnumerable<CurvePublisherViewModel> curvePublishers)
    {
        // An empty publisher list gives false. The flag stays true while even one publisher still
        // has changes.
        _curveSettings!.HasChanges = curvePublishers.Any(vm => vm.HasChanged);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}
