/*
 * Extends the spreadsheet's clear-contents context menu command. On a SpreadsheetControlEx that
 * has a ClearContentsCommand and a selection, it first passes that command the active sheet id,
 * the sheet's data bindings and the selection. Only after that does the built-in clearing run.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomClearContentsCommand : FormatClearContentsContextMenuItemCommand
{
    public CustomClearContentsCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        // If either is missing, neither the notification nor the built-in clear runs.
        if (scratchPad.ClearContentsCommand == null || scratchPad.Selection == null)
        {
            return;
        }

        var sheetId = scratchPad.ActiveWorksheet.Id;
        var dataBindings = scratchPad.ActiveWorksheet.DataBindings?.ToList();
        var args = new ClearContentsArgs(sheetId, dataBindings, scratchPad.Selection);

        scratchPad.ClearContentsCommand.Execute(args);

        base.ExecuteCore();
    }
}
