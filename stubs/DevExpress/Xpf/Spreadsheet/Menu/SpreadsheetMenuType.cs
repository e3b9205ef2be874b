// Stand-in for the DevExpress WPF spreadsheet: the menus that can be customized.
namespace DevExpress.Xpf.Spreadsheet.Menu;

public enum SpreadsheetMenuType
{
    Cell
}
