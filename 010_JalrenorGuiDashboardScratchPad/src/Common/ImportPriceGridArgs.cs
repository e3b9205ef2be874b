/*
 * Carries the worksheet id, its data bindings and the CellRange chosen as the target for importing
 * a price grid, all fixed at construction.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class ImportPriceGridArgs(
    int worksheetId,
    IList<WorksheetDataBinding> worksheetDataBindings,
    CellRange importTarget)
{
    public int WorksheetId { get; } = worksheetId;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;

    public CellRange ImportTarget { get; } = importTarget;
}
