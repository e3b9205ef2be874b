namespace Jalrenor.Gui.PriceGrid.Common;

/// <summary>
/// Price Row refresh status.
/// </summary>
public enum RowRefreshStatus
{
    /// <summary>
    /// Price Row stays the same.
    /// </summary>
    Retain,

    /// <summary>
    /// Price Row has been added.
    /// </summary>
    Add,

    /// <summary>
    /// Price Row has been deleted.
    /// </summary>
    Delete,
}
