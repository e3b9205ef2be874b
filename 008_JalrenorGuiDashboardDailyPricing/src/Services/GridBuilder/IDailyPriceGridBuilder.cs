/*
 * Builds daily price rows for a set of linked curves from a start date up to curve and mandatory
 * end dates, and extends an existing row list by a number of days using EFP month items.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDailyPriceGridBuilder
{
    List<DailyPriceRowViewModel> GetDailyPriceRows(IList<LinkedCurve> livePriceCurveIds, DateTime startDate,
        DateTime curveEndDate, DateTime mandatoryEndDate);

    List<DailyPriceRowViewModel> GetExtendedDailyPriceRows(IList<DailyPriceRowViewModel> dailyPriceRows,
        IList<EfpMonthItem> efpMonthItems, int days);
}
