// Stand-in for the DevExpress TreeListNode: a row of a tree view by its key, expanded or not.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public bool IsExpanded { get; set; }
    }
}
