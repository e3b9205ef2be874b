// Stand-in for the DevExpress WPF core controls: a plain tab control.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core;

public class DXTabControl : TabControl
{
}
