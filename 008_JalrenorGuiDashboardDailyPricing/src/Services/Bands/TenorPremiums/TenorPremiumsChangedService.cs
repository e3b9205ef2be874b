/*
 * Keeps a tenor-premiums band header's HasChanges flag in step with its rows. AttachBandInfo must
 * run before SubscribeUpdates, because each emission writes to the stored band. The DynamicData
 * pipeline maps each row to its tenor premium and re-emits when any premium's MarginChanged value
 * changes. It then turns the change set into the full current collection, so HasChanges is true
 * exactly while at least one premium has a changed margin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal sealed class TenorPremiumsChangedService : ITenorPremiumsChangedService, IDisposable
{
    private readonly SerialDisposable _disposable = new();
    private TenorPremiumsBandHeader _band;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~TenorPremiumsChangedService()
    {
        Dispose(false);
    }

    public void AttachBandInfo(TenorPremiumsBandHeader band)
    {
        _band = band;
    }

    public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
    {
        // Assigning to the SerialDisposable disposes any earlier subscription, so a second call
        // replaces the first instead of adding to it.
        _disposable.Disposable = dailyPrices
            .Transform(row => row.TenorPremium)
            .AutoRefresh(tp => tp.MarginChanged)
            .ToCollection()
            .Subscribe(CalculateHasChanges);
    }

    public void UnsubscribeUpdates()
    {
        _disposable.Disposable?.Dispose();
    }

    /// <summary>
    /// An empty collection gives false and clears the band's flag.
    /// </summary>
    private void CalculateHasChanges(IEnumerable<TenorPremiumViewModel> tenorPremiums)
    {
        _band.HasChanges = tenorPremiums.Any(cell => cell.MarginChanged);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}
