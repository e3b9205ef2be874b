// Stand-in for the DevExpress spreadsheet command layer: ids of the model errors.
namespace DevExpress.XtraSpreadsheet.Localization;

public enum XtraSpreadsheetModelErrorTextId
{
    ModelError_Changing_RangeOfDataValidation
}
