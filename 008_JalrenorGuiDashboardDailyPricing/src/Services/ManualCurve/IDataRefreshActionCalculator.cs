/*
 * Stores a snapshot of a daily curve definition and its publisher tenor premium, and calculates a
 * Rebuild or Update refresh action for a given curve definition and premium.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

public interface IDataRefreshActionCalculator
{
    void StoreSnapshot(ManualCurveDefinition<DailyTenor> dailyCurveDefinition, PublisherTenorPremium publisherTenorPremium);

    DailyPriceDataRefreshAction CalculateRefreshAction(ManualCurveDefinition<DailyTenor> curveDefinition, PublisherTenorPremium premium);
}
