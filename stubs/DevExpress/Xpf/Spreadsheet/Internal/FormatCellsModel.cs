// Stand-in for the DevExpress WPF spreadsheet: what the Format Cells dialog works on.
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Forms;

namespace DevExpress.Xpf.Spreadsheet.Internal;

public class FormatCellsModel
{
    public FormatCellsModel(ISpreadsheetControl control, FormatCellsFormProperties properties, FormatCellsFormInitialTabPage initialTabPage)
    {
        Properties = properties;
        InitialTabPage = initialTabPage;
    }

    public FormatCellsFormProperties Properties { get; }

    public FormatCellsFormInitialTabPage InitialTabPage { get; }
}
