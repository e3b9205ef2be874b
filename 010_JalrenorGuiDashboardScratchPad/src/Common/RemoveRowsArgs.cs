/*
 * Describes a row removal on one worksheet as a top and bottom row index plus the worksheet's data
 * bindings, all read-only once constructed.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class RemoveRowsArgs(
    int worksheetId,
    int topRowIndex,
    int bottomRowIndex,
    IList<WorksheetDataBinding> worksheetDataBindings)
{
    public int WorksheetId { get; } = worksheetId;

    public int TopRowIndex { get; } = topRowIndex;

    public int BottomRowIndex { get; } = bottomRowIndex;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;
}
