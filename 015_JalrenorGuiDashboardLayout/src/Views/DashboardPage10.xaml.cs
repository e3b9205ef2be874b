/*
 * WPF code-behind for a user control. Its displayed content lives wholly in the paired XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage10.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage10 : UserControl
    {
        public DashboardPage10()
        {
            // Without this call the control renders empty.
            InitializeComponent();
        }
    }
}
