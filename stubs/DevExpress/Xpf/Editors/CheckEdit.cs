// Stand-in for the DevExpress CheckEdit: a check box; IsCheckedProperty is the toggle button's own.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : CheckBox
    {
    }
}
