/*
 * WPF code-behind for a user control whose layout lives only in the paired XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage9.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage9 : UserControl
    {
        public DashboardPage9()
        {
            // Without this call the control would display nothing.
            InitializeComponent();
        }
    }
}
