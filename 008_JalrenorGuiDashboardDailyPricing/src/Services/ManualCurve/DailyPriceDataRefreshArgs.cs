using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

/// <summary>
/// One refresh of the daily price grid: what to do and the data to do it with.
/// </summary>
public class DailyPriceDataRefreshArgs
{
    public DailyPriceDataRefreshAction RefreshAction { get; init; }
    public bool IsPublisher { get; init; }
    public bool IsExternallySourced { get; init; }
    public ManualCurveDefinition<DailyTenor> DailyCurveDefinition { get; init; } = null!;
    public PublisherTenorPremium PublisherTenorPremium { get; init; } = null!;
    public DateTime SystemDate { get; init; }
}
