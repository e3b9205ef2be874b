// Stand-in for the DevExpress PastingFromClipboardEventArgs: names the grid pasted into; a handler sets
// Handled once it has dealt with the paste.
namespace DevExpress.Xpf.Grid
{
    public class PastingFromClipboardEventArgs : EventArgs
    {
        public PastingFromClipboardEventArgs(GridControl source)
        {
            Source = source;
        }

        public GridControl Source { get; }

        public bool Handled { get; set; }
    }
}
