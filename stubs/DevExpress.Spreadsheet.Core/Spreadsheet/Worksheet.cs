// Stand-in for the DevExpress spreadsheet document model: a worksheet over a ClosedXML sheet, with
// zero-based row and column indexes, its data bindings and its selection.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class Worksheet
{
    internal Worksheet(IXLWorksheet sheet, int id)
    {
        Sheet = sheet;
        Id = id;
        Range = new IRangeProvider(this);
        Cells = new CellCollection(this);
        DataBindings = new WorksheetDataBindingCollection(this);
        Selection = Range.FromLTRB(0, 0, 0, 0);
    }

    internal IXLWorksheet Sheet { get; }

    public int Id { get; }

    public string Name => Sheet.Name;

    public IRangeProvider Range { get; }

    public CellCollection Cells { get; }

    public WorksheetDataBindingCollection DataBindings { get; }

    /// <summary>
    /// Fixed at A1 and read-only in this stub, whereas in DevExpress Selection can also be set to
    /// another range.
    /// </summary>
    public CellRange Selection { get; }

    public void ClearFormats(CellRange range) => range.XLRange.Clear(XLClearOptions.AllFormats);

    public void ClearContents(CellRange range) => range.ClearContents();

    public void Clear(CellRange range) => range.XLRange.Clear();

    /// <summary>The range from A1 to the last used cell (A1 alone on an empty sheet).</summary>
    public CellRange GetUsedRange()
    {
        IXLCell? last = Sheet.LastCellUsed();
        return last == null
            ? Range.FromLTRB(0, 0, 0, 0)
            : Range.FromLTRB(0, 0, last.Address.ColumnNumber - 1, last.Address.RowNumber - 1);
    }

    public void InsertColumns(int columnIndex, int count)
    {
        Sheet.Column(columnIndex + 1).InsertColumnsBefore(count);
        DataBindings.Refresh();
    }

    public void DeleteColumns(int columnIndex, int count)
    {
        DataBindings.RemoveWithin(r => r.LeftColumnIndex >= columnIndex && r.RightColumnIndex < columnIndex + count);
        Sheet.Columns(columnIndex + 1, columnIndex + count).Delete();
        DataBindings.Refresh();
    }

    public void InsertRows(int rowIndex, int count)
    {
        Sheet.Row(rowIndex + 1).InsertRowsAbove(count);
        DataBindings.Refresh();
    }

    public void DeleteRows(int rowIndex, int count)
    {
        DataBindings.RemoveWithin(r => r.TopRowIndex >= rowIndex && r.BottomRowIndex < rowIndex + count);
        Sheet.Rows(rowIndex + 1, rowIndex + count).Delete();
        DataBindings.Refresh();
    }
}
