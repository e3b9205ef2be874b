/*
 * Builds a stream of tenor premiums for one linked curve from three inputs: the curve's monthly
 * tenors, the publisher id in the price curve settings, and the premium sets published by the
 * curve control service. Once all three have produced a value, each new value from any of them
 * picks the set that matches both publisher and curve. If no set matches, a zero-filled default is
 * generated. A matched set has tenors outside the current monthly range dropped and tenors past
 * its last premium appended with zero values.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.Comparers;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

internal class TenorPremiumsProvider : ITenorPremiumsProvider
{
    private readonly ICurveControlService _curveControlService;

    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;

    private readonly ISchedulerProvider _schedulerProvider;

    public TenorPremiumsProvider(
        ICurveControlService curveControlService,
        IPriceCurveSettingsProvider priceCurveSettingsProvider,
        ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _priceCurveSettingsProvider = priceCurveSettingsProvider;
        _schedulerProvider = schedulerProvider;
    }

    public IObservable<PublisherTenorPremium> ObserveTenorPremiums(IObservable<PriceCurve> priceCurve, int linkedCurveId)
    {
        return Observable.Create<PublisherTenorPremium>(
            obs =>
            {
                // Curves with no monthly tenors are skipped, and repeats that
                // MonthlyTenorRangeComparer judges equal are suppressed, so the combination only
                // re-runs on a tenor change by that comparer's rule.
                var monthlyTenors = priceCurve
                    .SubscribeOn(_schedulerProvider.TaskPool)
                    .Where(stream => stream?.MonthlyPrices?.Tenors != null)
                    .Select(stream => stream.MonthlyPrices.Tenors)
                    .DistinctUntilChanged(new MonthlyTenorRangeComparer());

                // Settings with no entry for linkedCurveId yield nothing, so the output stays
                // silent until the curve appears in the settings.
                var publisherId = _priceCurveSettingsProvider.PriceCurveSettings
                    .SubscribeOn(_schedulerProvider.TaskPool)
                    .Where(s => s != null && s.ContainsKey(linkedCurveId))
                    .Select(s => s[linkedCurveId].PublisherId)
                    .DistinctUntilChanged();

                var tenorPremiumsObs = _curveControlService.PublisherTenorPremiums.Where(tps => tps != null);

                // CombineLatest emits nothing until every source has produced once; after that,
                // any single update re-runs the selection with the latest values of the other two.
                var query = Observable.CombineLatest(
                        monthlyTenors,
                        tenorPremiumsObs,
                        publisherId,
                        (t, tp, p) => GetPublisherTenorPremium(t, tp, p, linkedCurveId))
                    .Subscribe(obs.OnNext, obs.OnError, obs.OnCompleted);

                return Disposable.Create(
                    () =>
                    {
                        query.Dispose();
                    });
            });
    }

    private static PublisherTenorPremium GetPublisherTenorPremium(
        IList<MonthlyTenor> monthlyTenors,
        IEnumerable<PublisherTenorPremium> tenorPremiums,
        int publisherId,
        int linkedCurveId)
    {
        // Both publisher and curve id must match; if several sets match, the first one wins.
        var tenorPremium = tenorPremiums.FirstOrDefault(tp => tp.PublisherId == publisherId && tp.PriceCurveId == linkedCurveId);

        if (tenorPremium == default)
        {
            // The default set uses id 0 and has one zero premium per monthly tenor.
            return GenerateDefaultTenorPremiumsFromPriceRange(monthlyTenors, linkedCurveId, publisherId);
        }

        // clean up any historical tenor premiums
        var cleanedUpTenors = RemoveHistoricPremiumTenors(tenorPremium, monthlyTenors);

        // add missing tenors at the end
        return NormalizePremiumsToLastPrice(cleanedUpTenors, monthlyTenors);
    }

    private static PublisherTenorPremium GenerateDefaultTenorPremiumsFromPriceRange(IEnumerable<MonthlyTenor> monthlyTenors, int linkedCurveId, int publisherId)
    {
        var tenorPremiums = monthlyTenors.Select(t => new TenorPremium(t, 0, 0));

        return new PublisherTenorPremium(0, linkedCurveId, publisherId, tenorPremiums);
    }

    private static PublisherTenorPremium RemoveHistoricPremiumTenors(
        PublisherTenorPremium publisherTenorPremium,
        ICollection<MonthlyTenor> monthlyTenors)
    {
        var tenorPremiums = publisherTenorPremium.TenorPremiums;

        // With no premiums or no monthly tenors there is no range to filter against, so the set is
        // returned unchanged.
        if (tenorPremiums.Count == 0 || monthlyTenors.Count == 0)
        {
            return publisherTenorPremium;
        }

        // The bounds come from MonthlyTenor's own ordering: with monthly tenors T3..T12 and
        // premiums on T1..T12, premiums T1 and T2 are removed.
        var priceTenorMin = monthlyTenors.Min();
        var priceTenorMax = monthlyTenors.Max();

        // filter tenors that are outside of the current monthly price range
        var removeTenors = tenorPremiums.Where(
            tp => (MonthlyTenor)tp.Tenor < priceTenorMin || (MonthlyTenor)tp.Tenor > priceTenorMax).ToList();

        if (removeTenors.Count <= 0)
        {
            return publisherTenorPremium;
        }

        // Removal uses Contains, so it depends on TenorPremium equality. The survivors are copied
        // with `with { }` into a new set, which leaves the input set untouched.
        var cleanedTenorPremiums = tenorPremiums
            .Where(x => !removeTenors.Contains(x))
            .Select(tp => tp with { })
            .ToList();

        return publisherTenorPremium with { TenorPremiums = cleanedTenorPremiums };
    }

    /// <summary>
    /// Adds straight into the set's existing TenorPremiums collection rather than building a copy.
    /// </summary>
    private static PublisherTenorPremium NormalizePremiumsToLastPrice(
        PublisherTenorPremium publisherTenorPremium,
        ICollection<MonthlyTenor> monthlyTenors)
    {
        var tenorPremiums = publisherTenorPremium.TenorPremiums;

        if (monthlyTenors.Count == 0)
        {
            return publisherTenorPremium;
        }

        if (tenorPremiums.Count != 0)
        {
            // Only tenors later than the highest premium tenor are added, and gaps inside the
            // range are left alone: with premiums up to T6 and monthly T1..T9, zero premiums for
            // T7, T8 and T9 are appended in monthlyTenors order.
            var tenorMax = (MonthlyTenor)tenorPremiums.Max(t => t.Tenor);

            foreach (var monthlyTenor in monthlyTenors.Where(t => t > tenorMax))
            {
                tenorPremiums.Add(new TenorPremium(monthlyTenor, 0, 0));
            }
        }
        else
        {
            // An empty premium list gets a zero premium for every monthly tenor.
            foreach (var monthlyTenor in monthlyTenors)
            {
                tenorPremiums.Add(new TenorPremium(monthlyTenor, 0, 0));
            }
        }

        return publisherTenorPremium;
    }
}
