/*
 * Keeps a running lookup of tenor premiums, keyed by price curve id and then by publisher id,
 * built from the premium batches of the curve control service. Each non-null batch is merged into
 * the shared ConcurrentDictionary. The same dictionary instance is then republished through a
 * BehaviorSubject, so subscribers receive the whole accumulated lookup rather than only the batch.
 * Disposing stops listening to the source.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.CurveSettings.Services.Premiums;

internal sealed class TenorPremiumsLookupService : ITenorPremiumsLookupService
{
    /// <summary>
    /// Entries are only added or overwritten, never removed, so a curve or publisher missing from
    /// later batches keeps its last premium.
    /// </summary>
    private readonly ConcurrentDictionary<int, Dictionary<int, PublisherTenorPremium>> _curvePremiums = new();
    private readonly BehaviorSubject<ConcurrentDictionary<int, Dictionary<int, PublisherTenorPremium>>> _curvePremiumsSubject;
    private readonly IDisposable _disposable;

    private bool _disposed;

    public TenorPremiumsLookupService(ICurveControlService curveControlService)
    {
        // Seeded with the empty lookup, so a new subscriber gets a value at once; a downstream
        // CombineLatest can therefore fire before any premium batch arrives.
        _curvePremiumsSubject = new BehaviorSubject<ConcurrentDictionary<int, Dictionary<int, PublisherTenorPremium>>>(_curvePremiums);

        _disposable = curveControlService.PublisherTenorPremiums
            .Where(premiums => premiums != null)
            .Subscribe(AddPremiumsToLookup);
    }

    public IObservable<ConcurrentDictionary<int, Dictionary<int, PublisherTenorPremium>>> CurvePremiums => _curvePremiumsSubject.AsObservable();

    private void AddPremiumsToLookup(List<PublisherTenorPremium> tenorPremiums)
    {
        // A curve seen for the first time gets a new inner map with one entry; otherwise the
        // existing inner map is changed in place. For example, a batch with curve 7 for publishers
        // 1 and 2, then a batch with a new premium for curve 7 and publisher 1, leaves curve 7
        // holding the newer premium for 1 and the original one for 2.
        tenorPremiums.ForEach(tp => _curvePremiums.AddOrUpdate(
            tp.PriceCurveId,
            new Dictionary<int, PublisherTenorPremium> { { tp.PublisherId, tp } },
            (_, userLookup) =>
            {
                userLookup[tp.PublisherId] = tp;
                return userLookup;
            }));

        // Fires once per batch, after the whole batch is merged, and always with the same
        // dictionary object, so earlier receivers also see later merges.
        _curvePremiumsSubject.OnNext(_curvePremiums);
    }

    #region IDisposable Implementation

    [ExcludeFromCodeCoverage]
    ~TenorPremiumsLookupService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the explicit Dispose path unsubscribes from the source; the finalizer path releases
    /// nothing and just marks the object disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }

    #endregion
}
