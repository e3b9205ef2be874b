// Stand-in for the DevExpress WPF spreadsheet: ids of the control's captions.
namespace DevExpress.Xpf.Spreadsheet;

public enum SpreadsheetControlStringId
{
    MenuCmd_FormatCells
}
