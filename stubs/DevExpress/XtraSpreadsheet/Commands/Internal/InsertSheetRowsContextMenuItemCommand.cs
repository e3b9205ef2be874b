// Stand-in for the DevExpress spreadsheet command layer: inserts as many rows as are selected, above the selection.
namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class InsertSheetRowsContextMenuItemCommand : SpreadsheetCommand
{
    public InsertSheetRowsContextMenuItemCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        var selection = ActiveWorksheet.Selection;
        ActiveWorksheet.InsertRows(selection.TopRowIndex, selection.RowCount);
        SpreadsheetControl?.RaiseRowsInserted();
    }
}
