// Stand-in for the DevExpress spreadsheet document model: the cells of a worksheet by zero-based row and column.
namespace DevExpress.Spreadsheet;

public class CellCollection
{
    private readonly Worksheet _worksheet;

    internal CellCollection(Worksheet worksheet) => _worksheet = worksheet;

    public Cell this[int rowIndex, int columnIndex] => new(_worksheet, _worksheet.Sheet.Cell(rowIndex + 1, columnIndex + 1));
}
