// Stand-in for the DevExpress LookUpEditBase: names the selected-item property of the lookup editors. The
// stand-in ComboBoxEdit is a WPF combo box, so this is the selector's own SelectedItem property.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    public static class LookUpEditBase
    {
        public static readonly DependencyProperty SelectedItemProperty = Selector.SelectedItemProperty;
    }
}
