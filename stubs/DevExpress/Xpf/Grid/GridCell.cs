// Stand-in for the DevExpress GridCell: a selected cell of a grid view, by the handle of its row.
namespace DevExpress.Xpf.Grid
{
    public class GridCell
    {
        public GridCell(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}
