/*
 * Exposes two integer curve ids, one for the parent curve and one for the monthly curve.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDatedBrentCurveIdsProvider
{
    int ParentCurveId { get; }

    int MonthlyCurveId { get; }
}
