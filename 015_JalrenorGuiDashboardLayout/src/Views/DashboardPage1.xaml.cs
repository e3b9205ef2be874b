/*
 * WPF code-behind for a user control that holds no logic beyond loading its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DashboardPage1.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DashboardPage1 : UserControl
    {
        public DashboardPage1()
        {
            // InitializeComponent builds the declared element tree.
            InitializeComponent();
        }
    }
}
