/*
 * Defines the kinds of border drawn around a selected cell.
 */
namespace Jalrenor.Gui.Markets.Common.Common;

public enum SelectedCellBorderType
{
    None   = 0,
    All    = 1,
    Top    = 2,
    Sides  = 3,
    Bottom = 4,
}
