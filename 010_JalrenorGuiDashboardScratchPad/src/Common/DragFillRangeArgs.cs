/*
 * Bundles a drag-fill on one worksheet: the source CellRange dragged from, the target CellRange it
 * fills, and the worksheet's data bindings, all fixed at construction.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class DragFillRangeArgs(
    int worksheetId,
    CellRange sourceArea,
    CellRange targetArea,
    IList<WorksheetDataBinding> worksheetDataBindings)
{
    public int WorksheetId { get; } = worksheetId;

    public CellRange SourceArea { get; } = sourceArea;

    public CellRange TargetArea { get; } = targetArea;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;
}
