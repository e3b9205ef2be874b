// Stand-in for the DevExpress spreadsheet command layer: copy of the selection. The stand-in has no clipboard of its own, so the base copy does nothing.
namespace DevExpress.XtraSpreadsheet.Commands;

public class CopySelectionCommand : SpreadsheetCommand
{
    public CopySelectionCommand(ISpreadsheetControl control) : base(control)
    {
    }
}
