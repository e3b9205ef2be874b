// Stand-in for the DevExpress GridMenuInfo: the column a grid context menu opens on.
namespace DevExpress.Xpf.Grid
{
    public class GridMenuInfo
    {
        public GridMenuInfo(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }
    }
}
