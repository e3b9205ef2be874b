// Stand-in for the DevExpress TableView: the plain row-and-column view of a grid.
namespace DevExpress.Xpf.Grid
{
    public class TableView : DataViewBase
    {
    }
}
