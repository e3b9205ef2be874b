/*
 * WPF code-behind for a user control that only loads its paired XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage6.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage6 : UserControl
    {
        public DashboardPage6()
        {
            // InitializeComponent builds the element tree declared in XAML.
            InitializeComponent();
        }
    }
}
