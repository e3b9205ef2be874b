// Stand-in for the DevExpress PopupCloseMode: how an editor's popup is closed.
namespace DevExpress.Xpf.Editors
{
    public enum PopupCloseMode
    {
        Normal,
    }
}
