/*
 * WPF code-behind for a user control with no behaviour beyond what its XAML declares.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage8.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage8 : UserControl
    {
        public DashboardPage8()
        {
            // InitializeComponent builds and connects the declared elements.
            InitializeComponent();
        }
    }
}
