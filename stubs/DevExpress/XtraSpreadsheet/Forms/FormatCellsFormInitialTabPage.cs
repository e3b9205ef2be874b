// Stand-in for the DevExpress spreadsheet command layer: the tab the Format Cells dialog opens on.
namespace DevExpress.XtraSpreadsheet.Forms;

public enum FormatCellsFormInitialTabPage
{
    Number,
    Alignment,
    Font,
    Fill,
    Protection
}
