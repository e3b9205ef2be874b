/*
 * Extends the remove-rows context menu command on a SpreadsheetControlEx. Once the built-in
 * removal has run, the control's RemoveRowsCommand receives the active sheet id, the selection's
 * top and bottom row indexes and the sheet's data bindings.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomRemoveRowsCommand : RemoveSheetRowsContextMenuItemCommand
{
    public CustomRemoveRowsCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }
        
        // Without a RemoveRowsCommand, the built-in removal is skipped too.
        if (scratchPad.RemoveRowsCommand == null)
        {
            return;
        }

        base.ExecuteCore();

        var dataBindings = scratchPad.ActiveWorksheet.DataBindings?.ToList();
        var args = new RemoveRowsArgs(scratchPad.ActiveWorksheet.Id, scratchPad.Selection.TopRowIndex,
            scratchPad.Selection.BottomRowIndex, dataBindings);
        
        scratchPad.RemoveRowsCommand.Execute(args);
    }
}
