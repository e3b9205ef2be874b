/*
 * Lists the border-brush states a row can be in: unset, none, parent, child or changed.
 */
namespace Jalrenor.Gui.CurveSettings.Common;

public enum ParentChildBorderBrush
{
    NotSet,
    None,
    Parent,
    Child,
    Changed
}
