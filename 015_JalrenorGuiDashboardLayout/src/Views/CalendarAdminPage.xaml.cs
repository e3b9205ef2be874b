/*
 * WPF code-behind for a user control whose content comes entirely from its paired XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for CalendarAdminPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CalendarAdminPage : UserControl
    {
        public CalendarAdminPage()
        {
            // InitializeComponent builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
