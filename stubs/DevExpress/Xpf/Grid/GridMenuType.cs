// Stand-in for the DevExpress GridMenuType: which part of the grid a context menu opens for.
namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        Column
    }
}
