using System.Diagnostics.CodeAnalysis;
using DevExpress.Utils.Commands;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomPasteSelectionCommand : PasteSelectionCommand
{
    public CustomPasteSelectionCommand(ISpreadsheetControl control) : base(control)
    {
    }

    public override void UpdateUIState(ICommandUIState state)
    {
        // Call the base method first since it is responsible for changing the internal state of the ribbon
        base.UpdateUIState(state);

        // Overwrite the enabled parameter to always enable the ribbon
        state.Enabled = true;
    }

    /// <summary>
    /// Replaces the base paste and reports success even when the guards stop the paste.
    /// </summary>
    protected override bool ExecuteCommand(Command command, ICommandUIState state)
    {
        PasteFromCellRange();

        return true;
    }

    /// <summary>
    /// Pastes only from the range recorded by the custom copy command; nothing happens until a copy
    /// has been recorded.
    /// </summary>
    private void PasteFromCellRange()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        if (scratchPad.CopySelection == null)
        {
            return;
        }

        if (scratchPad.CopyPasteCommand == null || scratchPad.Selection == null)
        {
            return;
        }

        // DevEx 24.1 requires this to clear the paste from the clipboard
        // or it will always paste the contents of the clipboard.
        scratchPad.ActiveWorksheet.Selection.CopyFrom(scratchPad.CopySelection);

        // The source is the recorded copy range and the target is the current selection.
        var dataBindings = scratchPad.ActiveWorksheet.DataBindings?.ToList();
        var args = new CopyPasteArgs(scratchPad.ActiveWorksheet.Id, scratchPad.CopySelection, scratchPad.Selection, dataBindings);
        
        scratchPad.CopyPasteCommand.Execute(args);
    }
}
