/*
 * Remembers the last curve definition and premium passed to StoreSnapshot and compares new ones
 * with them to choose Update or Rebuild. The caller must store a snapshot after each decision.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

internal class DataRefreshActionCalculator : IDataRefreshActionCalculator
{
    private ManualCurveDefinition<DailyTenor>? _curveDefinition;
    private PublisherTenorPremium? _premium;

    public void StoreSnapshot(ManualCurveDefinition<DailyTenor> dailyCurveDefinition, PublisherTenorPremium publisherTenorPremium)
    {
        _curveDefinition = dailyCurveDefinition;
        _premium = publisherTenorPremium;
    }

    /// <summary>
    /// Update only changes values in the rows there are, so anything that changes which rows the
    /// grid has (another curve or premium, a later or earlier last tenor) needs a rebuild.
    /// </summary>
    public DailyPriceDataRefreshAction CalculateRefreshAction(ManualCurveDefinition<DailyTenor> curveDefinition, PublisherTenorPremium premium)
    {
        // With no snapshot stored yet there is nothing to compare against, so the whole grid is
        // built.
        if (_curveDefinition == null || _premium == null)
        {
            return DailyPriceDataRefreshAction.Rebuild;
        }

        var sameSource = curveDefinition.Id == _curveDefinition.Id
                         && premium.Id == _premium.Id
                         && premium.PublisherId == _premium.PublisherId;

        // Example: if the newest override moves one day later, the extents differ and the grid
        // rebuilds. Empty override lists on both sides give null and null, which count as the same
        // extent.
        var sameExtent = LastDate(curveDefinition) == LastDate(_curveDefinition) && LastDate(premium) == LastDate(_premium);

        return sameSource && sameExtent ? DailyPriceDataRefreshAction.Update : DailyPriceDataRefreshAction.Rebuild;
    }

    private static DateTime? LastDate(ManualCurveDefinition<DailyTenor> curveDefinition) =>
        curveDefinition.Overrides.Count > 0 ? curveDefinition.Overrides.Max(o => o.Tenor.Date) : null;

    /// <summary>
    /// The premium's extent is the latest tenor start date, or null when it has no tenor premiums.
    /// </summary>
    private static DateTime? LastDate(PublisherTenorPremium premium) =>
        premium.TenorPremiums.Count > 0 ? premium.TenorPremiums.Max(t => t.Tenor.StartDate()) : null;
}
