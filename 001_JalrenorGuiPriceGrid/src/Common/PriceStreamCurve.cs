/*
 * Immutable snapshot of one streamed price curve. It holds annual, quarterly and monthly point
 * lists along with a timestamp, a stale flag and a validity indicator. The full constructor keeps
 * whichever lists it is given. The monthly-only constructor fills the annual and quarterly slots
 * with new empty lists. Either way, readers can enumerate all three lists without a null check.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.PriceGrid.Common;

public class PriceStreamCurve
{
    public PriceStreamCurve(IReadOnlyList<CurvePoint<AnnualTenor>> annualPrices,
        IReadOnlyList<CurvePoint<QuarterlyTenor>> quarterlyPrices,
        IReadOnlyList<CurvePoint<MonthlyTenor>> monthlyPrices,
        DateTime timestamp,
        bool stale,
        ValidityIndicator ragStatus)
    {
        AnnualPrices = annualPrices;
        QuarterlyPrices = quarterlyPrices;
        MonthlyPrices = monthlyPrices;
        Stale = stale;
        RagStatus = ragStatus;
        Timestamp = timestamp;
    }

    /// <summary>
    /// Used when only monthly points exist. With this constructor, AnnualPrices and QuarterlyPrices
    /// always have a count of zero.
    /// </summary>
    public PriceStreamCurve(IReadOnlyList<CurvePoint<MonthlyTenor>> monthlyPrices,
        DateTime timestamp,
        bool stale,
        ValidityIndicator ragStatus)
    {
        AnnualPrices = new List<CurvePoint<AnnualTenor>>();
        QuarterlyPrices = new List<CurvePoint<QuarterlyTenor>>();
        MonthlyPrices = monthlyPrices;
        Stale = stale;
        RagStatus = ragStatus;
        Timestamp = timestamp;
    }

    public IReadOnlyList<CurvePoint<AnnualTenor>> AnnualPrices { get; }
    public IReadOnlyList<CurvePoint<QuarterlyTenor>> QuarterlyPrices { get; }
    public IReadOnlyList<CurvePoint<MonthlyTenor>> MonthlyPrices { get; }

    public bool Stale { get; }

    public ValidityIndicator RagStatus { get; }
    public DateTime Timestamp { get; }
}
