/*
 * Selects whether a WorksheetDataBindingsUpdate clears bindings or applies an update.
 */
namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public enum WorksheetDataBindingsUpdateAction
{
    Clear,

    Update
}
