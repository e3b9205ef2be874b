/*
 * Carries a worksheet id, the copied and pasted CellRange areas and that worksheet's data
 * bindings, read-only after construction, so one paste travels as one object.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class CopyPasteArgs(
    int worksheetId,
    CellRange copyArea,
    CellRange pasteArea,
    IList<WorksheetDataBinding> worksheetDataBindings)
{
    public int WorksheetId { get; } = worksheetId;

    public CellRange CopyArea { get; } = copyArea;

    public CellRange PasteArea { get; } = pasteArea;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;
}
