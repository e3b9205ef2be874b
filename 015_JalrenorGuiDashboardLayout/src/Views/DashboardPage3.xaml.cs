/*
 * WPF code-behind for a user control with no logic of its own beyond its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage3.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage3 : UserControl
    {
        public DashboardPage3()
        {
            // InitializeComponent creates the declared elements for this instance.
            InitializeComponent();
        }
    }
}
