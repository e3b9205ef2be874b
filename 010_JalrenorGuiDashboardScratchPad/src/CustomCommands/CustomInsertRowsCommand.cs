/*
 * Extends the insert-rows context menu command on a SpreadsheetControlEx. After the built-in
 * insertion, it sends the control's InsertRowsCommand the active sheet id, the selection's top and
 * bottom row indexes and the sheet's data bindings.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomInsertRowsCommand : InsertSheetRowsContextMenuItemCommand
{
    public CustomInsertRowsCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        if (scratchPad.InsertRowsCommand == null || scratchPad.Selection == null)
        {
            return;
        }

        base.ExecuteCore();

        // Read after base.ExecuteCore, so the list is taken once the rows are inserted; it is null
        // when the sheet has no binding collection.
        var dataBindings = scratchPad.ActiveWorksheet.DataBindings?.ToList();
        var args = new InsertRowsArgs(scratchPad.ActiveWorksheet.Id, scratchPad.Selection.TopRowIndex, scratchPad.Selection.BottomRowIndex, dataBindings);
        
        scratchPad.InsertRowsCommand.Execute(args);
    }
}
