// Stand-in for the DevExpress spreadsheet command layer: ids of menu captions and descriptions.
namespace DevExpress.XtraSpreadsheet.Localization;

public enum XtraSpreadsheetStringId
{
    MenuCmd_FormatCells,
    MenuCmd_FormatCellsDescription
}
