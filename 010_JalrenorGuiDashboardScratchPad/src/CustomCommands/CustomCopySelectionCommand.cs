/*
 * Replaces the built-in copy. It never calls the base copy logic; it only stores the
 * SpreadsheetControlEx's current selection as CopySelection, which the custom paste command reads
 * later.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomCopySelectionCommand : CopySelectionCommand
{
    public CustomCopySelectionCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        scratchPad.CopySelection = scratchPad.Selection;
    }
}
