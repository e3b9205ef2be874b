// Stand-in for the DevExpress spreadsheet command layer: paste into the selection. The stand-in has no clipboard of its own, so the base paste pastes nothing.
using DevExpress.Utils.Commands;

namespace DevExpress.XtraSpreadsheet.Commands;

public class PasteSelectionCommand : SpreadsheetCommand
{
    public PasteSelectionCommand(ISpreadsheetControl control) : base(control)
    {
    }

    public override void ForceExecute(ICommandUIState state)
    {
        ExecuteCommand(this, state);
    }

    protected virtual bool ExecuteCommand(Command command, ICommandUIState state)
    {
        return false;
    }
}
