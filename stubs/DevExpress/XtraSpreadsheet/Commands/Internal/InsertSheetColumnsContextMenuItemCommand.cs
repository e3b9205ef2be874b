// Stand-in for the DevExpress spreadsheet command layer: inserts as many columns as are selected, before the selection.
namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class InsertSheetColumnsContextMenuItemCommand : SpreadsheetCommand
{
    public InsertSheetColumnsContextMenuItemCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        var selection = ActiveWorksheet.Selection;
        ActiveWorksheet.InsertColumns(selection.LeftColumnIndex, selection.RightColumnIndex - selection.LeftColumnIndex + 1);
        SpreadsheetControl?.RaiseColumnsInserted();
    }
}
