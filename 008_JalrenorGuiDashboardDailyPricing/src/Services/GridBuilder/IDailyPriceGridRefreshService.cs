/*
 * Produces the refresh arguments for the daily price grid from a mandatory day count, the daily
 * curve definition, the publisher tenor premium, the live price streams, a dispatcher and a
 * current date.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDailyPriceGridRefreshService
{
    DailyPriceGridRefreshArgs GetDailyPriceGrid(int mandatoryDays, ManualCurveDefinition<DailyTenor> dailyCurveDefinition, 
        PublisherTenorPremium publisherTenorPremium, IList<ILivePriceStreamService> livePriceStreams, IDispatcherExecutionService dispatcher, DateTime currentDate);
}
