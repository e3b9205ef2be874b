using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

/// <summary>
/// Provides refresh actions when curve dats is updated.
/// </summary>
public interface IDailyPriceDataRefreshService
{
    /// <summary>
    /// Provides refresh actions when the underlying data is updated for a manual curve (definition and publisher premiums).
    /// Supports rebuilding the daily price grid or just updating the premiums. In the latter case, the premiums are obtained
    /// from the manual curve definition, not the passed in publisher tenor premium. This method does not perform complex prevalidation;
    /// validation service performs that function.
    /// </summary>
    IObservable<DailyPriceDataRefreshArgs> RefreshPriceGrid(int manualCurveId);
}

/// <summary>
/// These are the two modes of RefreshPriceGrid: rebuild the whole grid, or update premiums only.
/// </summary>
public enum DailyPriceDataRefreshAction
{
    /// <summary>
    /// Rebuild is the first member, so it is this enum's default value (0).
    /// </summary>
    Rebuild,
    Update
}
