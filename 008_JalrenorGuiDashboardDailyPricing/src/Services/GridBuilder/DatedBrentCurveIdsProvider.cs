/*
 * Supplies fixed parent and monthly curve ids.
 */
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

[ExcludeFromCodeCoverage]
internal class DatedBrentCurveIdsProvider : IDatedBrentCurveIdsProvider
{
    public int ParentCurveId => 1292;

    public int MonthlyCurveId => 1;
}
