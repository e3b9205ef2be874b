/*
 * Names a worksheet and the list of single-column cell ranges to clear on it, fixed at
 * construction.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class WorksheetClearCellsUpdate(int worksheetId, List<ColumnCellRange> cellRangesToClear)
{
    public int WorksheetId { get; } = worksheetId;

    public List<ColumnCellRange> CellRangesToClear { get; } = cellRangesToClear;
}
