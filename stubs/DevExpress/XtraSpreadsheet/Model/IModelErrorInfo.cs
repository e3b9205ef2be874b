// Stand-in for the DevExpress spreadsheet command layer: an error a modification check reports.
using DevExpress.XtraSpreadsheet.Localization;

namespace DevExpress.XtraSpreadsheet.Model;

public interface IModelErrorInfo
{
    XtraSpreadsheetModelErrorTextId ErrorType { get; }
}
