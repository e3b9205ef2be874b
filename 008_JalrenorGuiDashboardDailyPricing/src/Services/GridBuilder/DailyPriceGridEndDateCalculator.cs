/*
 * Works out the last date the daily pricing grid must reach as the latest of four dates: the last
 * manual override tenor, the latest tenor premium start, the latest live price tenor start, and
 * the mandatory date. Any source that is empty contributes DateTime.MinValue, so the result is
 * never earlier than mandatoryDate.
 */
using System;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal class DailyPriceGridEndDateCalculator : IDailyPriceGridEndDateCalculator
{
    public DateTime GetCurveEndDate(ManualCurveDefinition<DailyTenor> curveDefinition, PublisherTenorPremium publisherTenorPremium,
        System.Collections.Generic.IList<ILivePriceStreamService> livePriceStreams, DateTime mandatoryDate)
    {
        var manualCurveEndDate = curveDefinition.Overrides.Count > 0 ? curveDefinition.Overrides.Max(o => o.Tenor.Date) : DateTime.MinValue;
        var tenorPremiumsEndDate = publisherTenorPremium.TenorPremiums.Count > 0 ? publisherTenorPremium.TenorPremiums.Max(t => t.Tenor.StartDate()) : DateTime.MinValue;
        // Streams whose snapshot or daily prices are null are skipped, so they add no tenors; if
        // none remain, the live price date falls back to DateTime.MinValue.
        var livePriceTenorIds = livePriceStreams
            .Where(l => l.PriceCurveSnapshot?.DailyPrices != null)
            .SelectMany(l => l.PriceCurveSnapshot.DailyPrices.Tenors).ToList();
        var livePriceEndDate = livePriceTenorIds.Any() ? livePriceTenorIds.Max(t => t.StartDate()) : DateTime.MinValue;
        
        return new[] { manualCurveEndDate, tenorPremiumsEndDate, livePriceEndDate, mandatoryDate }.Max();
    }
}
