/*
 * Carries the row, column and worksheet of a cell whose edit ended, plus that worksheet's data
 * bindings, as read-only properties set once in the constructor.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class CellEndEditArgs(
    int rowIndex,
    int columnIndex,
    int worksheetId,
    IList<WorksheetDataBinding> worksheetDataBindings)
{
    public int RowIndex { get; } = rowIndex;

    public int ColumnIndex { get; } = columnIndex;

    public int WorksheetId { get; } = worksheetId;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;
}
