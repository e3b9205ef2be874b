/*
 * WPF code-behind for a user control. Its visible content is all declared in its XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage7.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage7 : UserControl
    {
        public DashboardPage7()
        {
            // Creates the XAML-declared elements when constructed.
            InitializeComponent();
        }
    }
}
