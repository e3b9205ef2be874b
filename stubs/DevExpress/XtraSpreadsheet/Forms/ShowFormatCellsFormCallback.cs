// Stand-in for the DevExpress spreadsheet command layer: called with the edited properties when the Format Cells dialog is confirmed.
namespace DevExpress.XtraSpreadsheet.Forms;

public delegate void ShowFormatCellsFormCallback(FormatCellsFormProperties properties);
