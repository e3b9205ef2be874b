/*
 * WPF code-behind for a user control. Its layout comes only from the matching XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage4.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage4 : UserControl
    {
        public DashboardPage4()
        {
            // Loads the XAML-declared elements into this control.
            InitializeComponent();
        }
    }
}
