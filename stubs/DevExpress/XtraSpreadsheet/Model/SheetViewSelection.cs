// Stand-in for the DevExpress spreadsheet command layer: the selection of a sheet model and its active cell (the selection's top-left cell).
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Model;

public class SheetViewSelection
{
    private readonly Worksheet _worksheet;

    internal SheetViewSelection(Worksheet worksheet) => _worksheet = worksheet;

    public CellPosition ActiveCell => new(_worksheet.Selection.LeftColumnIndex, _worksheet.Selection.TopRowIndex);
}
