/*
 * WPF code-behind for a user control that adds no behaviour beyond the elements declared in its
 * XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperMarketsPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperMarketsPage : UserControl
    {
        public ChatScraperMarketsPage()
        {
            // Builds the XAML-declared element tree when the control is constructed.
            InitializeComponent();
        }
    }
}
