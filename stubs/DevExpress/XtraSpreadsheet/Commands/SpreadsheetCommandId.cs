// Stand-in for the DevExpress spreadsheet command layer: the ids of the commands the command factory makes.
namespace DevExpress.XtraSpreadsheet.Commands;

public enum SpreadsheetCommandId
{
    CopySelection,
    PasteSelection,
    InsertSheetColumnsContextMenuItem,
    RemoveSheetColumnsContextMenuItem,
    InsertSheetRowsContextMenuItem,
    RemoveSheetRowsContextMenuItem,
    FormatClearContentsContextMenuItem,
    FormatCellsNumber,
    FormatCellsAlignment,
    FormatCellsFont,
    FormatCellsFill,
    FormatCellsProtection,
    FormatCellsContextMenuItem
}
