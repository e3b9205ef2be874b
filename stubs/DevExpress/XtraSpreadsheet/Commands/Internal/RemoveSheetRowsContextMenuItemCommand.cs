// Stand-in for the DevExpress spreadsheet command layer: removes the selected rows.
namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class RemoveSheetRowsContextMenuItemCommand : SpreadsheetCommand
{
    public RemoveSheetRowsContextMenuItemCommand(ISpreadsheetControl control) : base(control)
    {
    }

    protected override void ExecuteCore()
    {
        var selection = ActiveWorksheet.Selection;
        ActiveWorksheet.DeleteRows(selection.TopRowIndex, selection.RowCount);
        SpreadsheetControl?.RaiseRowsRemoved();
    }
}
