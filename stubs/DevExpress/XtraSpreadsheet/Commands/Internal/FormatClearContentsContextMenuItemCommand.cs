// Stand-in for the DevExpress spreadsheet command layer: clears the values of the selected cells, keeping their formats.
namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class FormatClearContentsContextMenuItemCommand : SpreadsheetCommand
{
    public FormatClearContentsContextMenuItemCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        ActiveWorksheet.Selection.ClearContents();
    }
}
