/*
 * Carries a worksheet id, that worksheet's data bindings and the selected CellRange whose contents
 * are cleared, all read-only after construction.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class ClearContentsArgs(
    int worksheetId,
    IList<WorksheetDataBinding> worksheetDataBindings,
    CellRange clearSelection)
{
    public int WorksheetId { get; } = worksheetId;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;

    public CellRange ClearSelection { get; } = clearSelection;
}
