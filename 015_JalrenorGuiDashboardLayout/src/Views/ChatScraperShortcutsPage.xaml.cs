/*
 * WPF code-behind for a user control. Everything it displays comes from the paired XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperShortcutsPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperShortcutsPage : UserControl
    {
        public ChatScraperShortcutsPage()
        {
            // Without this call the XAML-declared elements are never created.
            InitializeComponent();
        }
    }
}
