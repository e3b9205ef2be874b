/*
 * Builds the live price streams for a dashboard from the curve control service's definitions. It
 * waits for the first non-null definitions list and picks the daily curves plus one monthly curve.
 * It turns them into price curve details and asks the subscription service to refresh the streams
 * for them. Every subscriber shares the resulting stream list.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;

using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using DataContracts;
using DataContracts.Curve;
using DataContracts.DerivedCurves;

sealed class LivePriceCurvesService : ILivePriceCurvesService
{
    public LivePriceCurvesService(ICurveControlService curveControlService,
        ILivePriceStreamSubscriptionService livePriceStreamSubscriptionService)
    {
        _curveControlService = curveControlService;
        _livePriceStreamSubscriptionService = livePriceStreamSubscriptionService;
    }

    /// <summary>
    /// Switch forwards only the newest inner stream list. Because of Take(1), only one inner
    /// sequence is ever produced.
    /// </summary>
    public IObservable<List<ILivePriceStreamService>> GenerateLivePrices(int parentCurveId, int monthlyCurveId)
    {
        // Only the first non-null definitions list is used because of Take(1), so later definition
        // changes don't resubscribe. Replay(1).RefCount() shares one subscription among
        // subscribers and disposes it when the last one leaves.
        return _curveControlService.PriceCurveDefinitions
            .Where(definitions => definitions != null)
            .Where(definitions => definitions != null)
            .Select<IList<PriceCurveDefinition>?, PriceCurveDetails[]?>(definitions => GetPriceCurveDetails(parentCurveId, monthlyCurveId, definitions.ToArray()).ToArray())
            .Take(1)
            .Select(details => _livePriceStreamSubscriptionService.RefreshPriceStreams(details, true))
            .Switch()
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Orders the daily curves with the parent curve first, then the curves whose margin parent is
    /// the parent curve, then all other daily curves. The monthly curve whose id matches comes
    /// last. The three daily subsets together cover every daily definition, and Union drops
    /// repeats. Each curve becomes Base-type details that carry its product's precision, name and
    /// curve group.
    /// </summary>
    private static IEnumerable<PriceCurveDetails> GetPriceCurveDetails(int parentCurveId,
        int monthlyCurveId, IList<PriceCurveDefinition> curveDefinitions)
    {
        var allLivePriceCurveDefinitions = curveDefinitions
            .Where(def => def.PricingTenor is TenorType.Daily)
            .ToList();
        // This sequence is not materialised; it is filtered again only when the Union is
        // enumerated.
        var monthlyCurveDefinition = curveDefinitions.Where(def => def.PricingTenor is TenorType.Monthly);

        return allLivePriceCurveDefinitions
            .Where(d => d.Id == parentCurveId)
            .Union(allLivePriceCurveDefinitions.Where(d => d.MarginParentCurveId == parentCurveId))
            .Union(allLivePriceCurveDefinitions
                .Where(d => d.Id != parentCurveId && d.MarginParentCurveId != parentCurveId)
            )
            .Union(monthlyCurveDefinition.Where(m => m.Id == monthlyCurveId))
            .Select(curveDefinition => new PriceCurveDetails(
                PriceCurveType.Base,
                new LinkedCurve(curveDefinition.Id, PriceCurveDefinitionType.PriceCurve),
                curveDefinition.ProductDefinition.Precision)
            {
                Name = curveDefinition.Name,
                CurveGroup = curveDefinition.ProductDefinition.CurveGroup,
                TenorType = curveDefinition.PricingTenor
            });
    }

    private readonly ICurveControlService _curveControlService;
    private readonly ILivePriceStreamSubscriptionService _livePriceStreamSubscriptionService;
}
