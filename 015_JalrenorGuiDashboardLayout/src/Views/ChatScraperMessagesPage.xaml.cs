/*
 * WPF code-behind for a user control. Its visible content is defined only by the paired XAML
 * markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperMessagesPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperMessagesPage : UserControl
    {
        public ChatScraperMessagesPage()
        {
            // InitializeComponent creates and wires up the XAML-declared elements.
            InitializeComponent();
        }
    }
}
