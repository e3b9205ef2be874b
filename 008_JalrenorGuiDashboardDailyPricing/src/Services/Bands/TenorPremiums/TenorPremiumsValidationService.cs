/*
 * Keeps the tenor premiums band's error flag current as rows change. The whole row collection is
 * re-emitted whenever any row's TenorPremium.MarginChanged or HasMarginErrors changes. Validate
 * then flags an error if any premium has margin errors or the continuity calculator rejects the
 * rows. AttachBandInfo and the injected calculator must be set before the first emission.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal sealed class TenorPremiumsValidationService : ITenorPremiumsValidationService, IDisposable
{
    /// <summary>
    /// Only one live subscription is kept; assigning a new one in SubscribeUpdates disposes the old
    /// one.
    /// </summary>
    private readonly SerialDisposable _disposable = new SerialDisposable();
    private TenorPremiumsBandHeader _band;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~TenorPremiumsValidationService()
    {
        Dispose(false);
    }

    [Inject]
    public ITenorPremiumsContinuityCalculator TenorPremiumsContinuityCalculator { get; set; }

    public void AttachBandInfo(TenorPremiumsBandHeader band)
    {
        _band = band;
    }

    public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
    {
        _disposable.Disposable = dailyPrices
            .AutoRefresh(row => row.TenorPremium.MarginChanged)
            .AutoRefresh(row => row.TenorPremium.HasMarginErrors)
            .ToCollection()
            .Subscribe(Validate);
    }

    private void Validate(IReadOnlyCollection<DailyPriceRowViewModel> dailyPrices)
    {
        // The || short-circuits, so the continuity check runs only when no premium has margin
        // errors, and it gets a list copy of the rows.
        _band.HasErrors = dailyPrices.Any(dp => dp.TenorPremium.HasMarginErrors) ||
                          !TenorPremiumsContinuityCalculator.CheckPremiumsContinuity(dailyPrices.ToList());
    }

    public void UnsubscribeUpdates()
    {
        _disposable.Disposable?.Dispose();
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
