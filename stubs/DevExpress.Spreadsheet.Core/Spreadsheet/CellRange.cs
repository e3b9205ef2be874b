// Stand-in for the DevExpress spreadsheet document model: a rectangular range of cells over a ClosedXML
// range, which ClosedXML keeps in place when rows or columns are inserted or deleted before it.
using System.Collections;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class CellRange : IEnumerable<Cell>
{
    internal CellRange(Worksheet worksheet, IXLRange range)
    {
        Worksheet = worksheet;
        XLRange = range;
    }

    internal Worksheet Worksheet { get; }

    internal IXLRange XLRange { get; }

    public int LeftColumnIndex => XLRange.RangeAddress.FirstAddress.ColumnNumber - 1;

    public int TopRowIndex => XLRange.RangeAddress.FirstAddress.RowNumber - 1;

    public int RightColumnIndex => XLRange.RangeAddress.LastAddress.ColumnNumber - 1;

    public int BottomRowIndex => XLRange.RangeAddress.LastAddress.RowNumber - 1;

    public int RowCount => BottomRowIndex - TopRowIndex + 1;

    public int ColumnCount => RightColumnIndex - LeftColumnIndex + 1;

    /// <summary>
    /// Copies values and formats of the source into this range, repeating the source across it; a
    /// one-cell target takes the whole source from that cell.
    /// </summary>
    public void CopyFrom(CellRange source)
    {
        int rows = RowCount == 1 && ColumnCount == 1 ? source.RowCount : RowCount;
        int columns = RowCount == 1 && ColumnCount == 1 ? source.ColumnCount : ColumnCount;
        var values = new IXLCell[source.RowCount, source.ColumnCount];
        for (int r = 0; r < source.RowCount; r++)
            for (int c = 0; c < source.ColumnCount; c++)
                values[r, c] = source.Worksheet.Sheet.Cell(source.TopRowIndex + r + 1, source.LeftColumnIndex + c + 1);

        // Read before writing, so an overlapping source is copied as it was.
        var snapshot = new (XLCellValue Value, string Format)[source.RowCount, source.ColumnCount];
        for (int r = 0; r < source.RowCount; r++)
            for (int c = 0; c < source.ColumnCount; c++)
                snapshot[r, c] = (values[r, c].Value, values[r, c].Style.NumberFormat.Format);

        for (int r = 0; r < rows; r++)
            for (int c = 0; c < columns; c++)
            {
                var (value, format) = snapshot[r % source.RowCount, c % source.ColumnCount];
                IXLCell target = Worksheet.Sheet.Cell(TopRowIndex + r + 1, LeftColumnIndex + c + 1);
                target.Value = value;
                target.Style.NumberFormat.Format = format;
            }
    }

    public Formatting BeginUpdateFormatting() => new();

    /// <summary>Applies what was set on the formatting to every cell of the range.</summary>
    public void EndUpdateFormatting(Formatting formatting)
    {
        if (formatting.NumberFormat != null)
            XLRange.Style.NumberFormat.Format = formatting.NumberFormat;
    }

    public void ClearContents() => XLRange.Clear(XLClearOptions.Contents);

    public IEnumerator<Cell> GetEnumerator()
    {
        for (int r = TopRowIndex; r <= BottomRowIndex; r++)
            for (int c = LeftColumnIndex; c <= RightColumnIndex; c++)
                yield return Worksheet.Cells[r, c];
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
