// Stand-in for the DevExpress SelectedItemChangedEventArgs: the item a grid selected (null when cleared).
namespace DevExpress.Xpf.Grid
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object? newItem)
        {
            NewItem = newItem;
        }

        public object? NewItem { get; }
    }
}
