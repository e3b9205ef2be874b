namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// Where a cell sits in a parent/children group, so the group gets one border around it.
/// </summary>
public enum GroupedCellBorderType
{
    None,
    Top,
    Middle,
    Bottom,
    Single
}
