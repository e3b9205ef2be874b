// Stand-in for the DevExpress WPF spreadsheet: the caption text of an id.
namespace DevExpress.Xpf.Spreadsheet.Localization;

public static class XpfSpreadsheetLocalizer
{
    public static string GetString(SpreadsheetControlStringId id) => id switch
    {
        SpreadsheetControlStringId.MenuCmd_FormatCells => "Format Cells",
        _ => id.ToString()
    };
}
