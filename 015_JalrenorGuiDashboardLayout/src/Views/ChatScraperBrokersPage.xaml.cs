/*
 * WPF code-behind for a user control. Its layout and bindings all live in the matching XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperBrokersPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperBrokersPage : UserControl
    {
        public ChatScraperBrokersPage()
        {
            // Without this call the control would have no content.
            InitializeComponent();
        }
    }
}
