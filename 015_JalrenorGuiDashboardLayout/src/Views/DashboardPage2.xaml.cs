/*
 * WPF code-behind for a user control whose elements are all declared in its XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage2.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage2 : UserControl
    {
        public DashboardPage2()
        {
            // Builds the XAML-declared content when the control is constructed.
            InitializeComponent();
        }
    }
}
