/*
 * Extends the insert-columns context menu command on a SpreadsheetControlEx. After the built-in
 * insertion runs, it sends the control's InsertColumnsCommand the active sheet id and the
 * selection's left and right column indexes.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomInsertColumnsCommand : InsertSheetColumnsContextMenuItemCommand
{
    public CustomInsertColumnsCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        // If either is missing, not even the built-in insert runs.
        if (scratchPad.InsertColumnsCommand == null || scratchPad.Selection == null)
        {
            return;
        }

        base.ExecuteCore();

        var args = new InsertColumnsArgs(scratchPad.ActiveWorksheet.Id, scratchPad.Selection.LeftColumnIndex, scratchPad.Selection.RightColumnIndex);
        
        scratchPad.InsertColumnsCommand.Execute(args);
    }
}
