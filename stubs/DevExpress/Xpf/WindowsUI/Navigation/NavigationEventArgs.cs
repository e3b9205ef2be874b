// Stand-in for the DevExpress navigation event data: NavigationFrame raises Navigated with it after each
// navigation.
namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }
}
