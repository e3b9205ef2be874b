// Stand-in for the DevExpress spreadsheet document model: makes ranges of a worksheet from indexes.
namespace DevExpress.Spreadsheet;

public class IRangeProvider
{
    private readonly Worksheet _worksheet;

    internal IRangeProvider(Worksheet worksheet) => _worksheet = worksheet;

    /// <summary>Zero-based left column, top row, right column, bottom row.</summary>
    public CellRange FromLTRB(int leftColumnIndex, int topRowIndex, int rightColumnIndex, int bottomRowIndex) =>
        new(_worksheet, _worksheet.Sheet.Range(topRowIndex + 1, leftColumnIndex + 1, bottomRowIndex + 1, rightColumnIndex + 1));
}
