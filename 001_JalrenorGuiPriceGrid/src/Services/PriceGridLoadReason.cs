namespace Jalrenor.Gui.PriceGrid.Services;

using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Defines the <see cref="PriceGridLoadReason" />.
/// </summary>
public enum PriceGridLoadReason
{
    /// <summary>
    /// Defines the LoadReason is not set.
    /// </summary>
    NotSet,

    /// <summary>
    /// Defines the Initial Filter has been loaded.
    /// </summary>
    FilterLoaded,

    /// <summary>
    /// Defines the Manually change to the filter.
    /// </summary>
    ManualFilter,

    /// <summary>
    /// Defines the Publication date has been changed.
    /// </summary>
    PublicationSettings,

    /// <summary>
    /// Defines the Curve has been deleted.
    /// </summary>
    CurvesDeleted,

    /// <summary>
    /// Defines the Curves are month end rolling.
    /// </summary>
    MonthEndRoll,

    /// <summary>
    /// Defines the Curve has been removed from the grid.
    /// </summary>
    RemovedCurves,

    /// <summary>
    /// Defines the PLS connection has been reconnected.
    /// </summary>
    Reconnected,

    /// <summary>
    /// Defines the PLS connection failed at start up.
    /// </summary>
    FailedStartup,
}
