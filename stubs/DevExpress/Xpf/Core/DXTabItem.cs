// Stand-in for the DevExpress WPF core controls: a plain tab item.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core;

public class DXTabItem : TabItem
{
}
