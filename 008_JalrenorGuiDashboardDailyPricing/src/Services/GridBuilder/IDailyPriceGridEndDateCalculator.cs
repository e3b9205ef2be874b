/*
 * Computes the curve end date for the daily price grid from a manual daily curve definition, a
 * publisher tenor premium, the live price streams and a mandatory date.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDailyPriceGridEndDateCalculator
{
    DateTime GetCurveEndDate(ManualCurveDefinition<DailyTenor> curveDefinition, PublisherTenorPremium publisherTenorPremium,
        IList<ILivePriceStreamService> livePriceStreams, DateTime mandatoryDate);
}
