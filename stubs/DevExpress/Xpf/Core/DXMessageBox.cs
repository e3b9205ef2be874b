// Stand-in for the DevExpress WPF core controls: the message box, shown as WPF's own.
using System.Windows;

namespace DevExpress.Xpf.Core;

public static class DXMessageBox
{
    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
        MessageBox.Show(messageBoxText, caption, button, icon);
}
