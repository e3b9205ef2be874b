// Stand-in for the DevExpress WPF spreadsheet: data of the CellEndEdit event: the edited cell, zero-based.
namespace DevExpress.Xpf.Spreadsheet;

public class CellEndEditEventArgs(int rowIndex, int columnIndex) : EventArgs
{
    public int RowIndex { get; } = rowIndex;

    public int ColumnIndex { get; } = columnIndex;
}
