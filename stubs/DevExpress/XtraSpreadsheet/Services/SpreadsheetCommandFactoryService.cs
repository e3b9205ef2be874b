// Stand-in for the DevExpress spreadsheet command layer: the control's own command factory; the Format Cells ids have no command of their own in the stand-in.
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Commands.Internal;

namespace DevExpress.XtraSpreadsheet.Services;

/// <summary>
/// Maps seven ids to new commands on the control given at construction; every other id, the Format
/// Cells ones included, yields null.
/// </summary>
public class SpreadsheetCommandFactoryService : ISpreadsheetCommandFactoryService
{
    private readonly ISpreadsheetControl _control;

    public SpreadsheetCommandFactoryService(ISpreadsheetControl control)
    {
        _control = control;
    }

    public SpreadsheetCommand CreateCommand(SpreadsheetCommandId id) => id switch
    {
        SpreadsheetCommandId.CopySelection => new CopySelectionCommand(_control),
        SpreadsheetCommandId.PasteSelection => new PasteSelectionCommand(_control),
        SpreadsheetCommandId.InsertSheetColumnsContextMenuItem => new InsertSheetColumnsContextMenuItemCommand(_control),
        SpreadsheetCommandId.RemoveSheetColumnsContextMenuItem => new RemoveSheetColumnsContextMenuItemCommand(_control),
        SpreadsheetCommandId.InsertSheetRowsContextMenuItem => new InsertSheetRowsContextMenuItemCommand(_control),
        SpreadsheetCommandId.RemoveSheetRowsContextMenuItem => new RemoveSheetRowsContextMenuItemCommand(_control),
        SpreadsheetCommandId.FormatClearContentsContextMenuItem => new FormatClearContentsContextMenuItemCommand(_control),
        _ => null!
    };
}
