/*
 * Describes a column removal by worksheet id and left and right column indices, plus the
 * worksheet's data bindings, which PostRemoveColumnsArgs lacks; IRemoveColumnsBindingUpdateService
 * takes it as input.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class PreRemoveColumnsArgs(
    int worksheetId,
    int leftColumnIndex,
    int rightColumnIndex,
    IList<WorksheetDataBinding> worksheetDataBindings)
{
    public int WorksheetId { get; } = worksheetId;

    public int LeftColumnIndex { get; } = leftColumnIndex;

    public int RightColumnIndex { get; } = rightColumnIndex;

    public IList<WorksheetDataBinding> WorksheetDataBindings { get; } = worksheetDataBindings;
}
