// Stand-in for the DevExpress spreadsheet command layer: removes the selected columns unless CanModify reports an error.
using DevExpress.XtraSpreadsheet.Model;

namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class RemoveSheetColumnsContextMenuItemCommand : SpreadsheetCommand
{
    public RemoveSheetColumnsContextMenuItemCommand(ISpreadsheetControl control) : base(control)
    {
    }

    /// <summary>The stand-in keeps no data validation or protection, so nothing blocks a removal.</summary>
    protected virtual IModelErrorInfo CanModify(CellRangeBase range, NotificationChecks checks)
    {
        return null!;
    }

    protected override void ExecuteCore()
    {
        var selection = ActiveWorksheet.Selection;
        if (CanModify(new CellRangeBase(), NotificationChecks.All) != null)
            return;

        ActiveWorksheet.DeleteColumns(selection.LeftColumnIndex, selection.RightColumnIndex - selection.LeftColumnIndex + 1);
        SpreadsheetControl?.RaiseColumnsRemoved();
    }
}
