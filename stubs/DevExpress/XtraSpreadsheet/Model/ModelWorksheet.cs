// Stand-in for the DevExpress spreadsheet command layer: the model side of a worksheet, as the Format Cells chain reads it.
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Model;

public class ModelWorksheet
{
    internal ModelWorksheet(Worksheet worksheet) => Selection = new SheetViewSelection(worksheet);

    public SheetViewSelection Selection { get; }
}
