// Stand-in for the DevExpress WPF spreadsheet: what the Format Cells dialog works on.
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Forms;

namespace DevExpress.Xpf.Spreadsheet.Internal;

public class FormatCellsModel(ISpreadsheetControl control, FormatCellsFormProperties properties, FormatCellsFormInitialTabPage initialTabPage)
{
    public ISpreadsheetControl Control { get; } = control;

    public FormatCellsFormProperties Properties { get; } = properties;

    public FormatCellsFormInitialTabPage InitialTabPage { get; } = initialTabPage;
}
