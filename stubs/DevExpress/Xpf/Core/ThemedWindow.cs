// Stand-in for the DevExpress ThemedWindow: a plain WPF window, with no theming of its own.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class ThemedWindow : Window
    {
    }
}
