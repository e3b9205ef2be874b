/*
 * WPF code-behind for a user control whose content is defined entirely in its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage5.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage5 : UserControl
    {
        public DashboardPage5()
        {
            // Without this call none of the XAML elements exist.
            InitializeComponent();
        }
    }
}
