// Stand-in for the DevExpress EditGridCellData: what a cell template is given, the value of the cell.
namespace DevExpress.Xpf.Grid
{
    public class EditGridCellData
    {
        public object? Value { get; set; }
    }
}
