// Stand-in for the DevExpress spreadsheet command layer: the spreadsheet control a command acts on.
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet;

public interface ISpreadsheetControl
{
    IWorkbook Document { get; }
}
