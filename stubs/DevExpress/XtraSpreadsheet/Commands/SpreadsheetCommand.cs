// Stand-in for the DevExpress spreadsheet command layer: base of the spreadsheet's commands; running one calls ExecuteCore.
using DevExpress.Spreadsheet;
using DevExpress.Utils.Commands;
using DevExpress.Xpf.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Commands;

public abstract class SpreadsheetCommand : Command
{
    protected SpreadsheetCommand(ISpreadsheetControl control)
    {
        Control = control;
    }

    public ISpreadsheetControl Control { get; }

    /// <summary>The control's active worksheet, for the stand-in commands.</summary>
    internal Worksheet ActiveWorksheet => Control.Document.Worksheets.ActiveWorksheet;

    internal SpreadsheetControl? SpreadsheetControl => Control as SpreadsheetControl;

    public override void UpdateUIState(ICommandUIState state)
    {
        state.Enabled = true;
    }

    public override void ForceExecute(ICommandUIState state)
    {
        ExecuteCore();
    }

    protected virtual void ExecuteCore()
    {
    }
}
