/*
 * Keeps the manual overrides band and each manual price cell told whether any cell in the row set
 * has a manual change. SubscribeUpdates maps rows to their manual cells and re-emits the whole
 * collection whenever a cell's HasManualChange flips. UpdateHasChanges turns that into one shared
 * flag. AttachBandInfo must run before the first emission, because every emission writes to the
 * attached band.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;

internal sealed class ManualOverridesChangedService : IManualOverridesChangedService, IDisposable
{
    private readonly SerialDisposable _disposable = new SerialDisposable();
    private ManualOverridesBand _band;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~ManualOverridesChangedService()
    {
        Dispose(false);
    }

    public void AttachBandInfo(ManualOverridesBand band)
    {
        _band = band;
    }

    public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
    {
        // Assigning to the SerialDisposable disposes any earlier subscription, so a second call
        // replaces the handler rather than adding one.
        _disposable.Disposable = dailyPrices
            .Transform(row => row.ManualPriceCell)
            .AutoRefresh(price => price.HasManualChange)
            .ToCollection()
            .Subscribe(UpdateHasChanges);
    }

    public void UnsubscribeUpdates()
    {
        // Disposes only the current subscription; the SerialDisposable stays usable, so
        // SubscribeUpdates can attach again later.
        _disposable.Disposable?.Dispose();
    }

    private void UpdateHasChanges(IReadOnlyCollection<ManualPriceCell> prices)
    {
        var hasChanges = prices.Any(price => price.HasManualChange);
        _band.HasChanges = hasChanges;
        foreach(var price in prices)
        {
            // Each cell gets the band-wide flag, not its own, so one edited cell marks all cells
            // as changed.
            price.CurveOverridesChanged = hasChanges;
        }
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
