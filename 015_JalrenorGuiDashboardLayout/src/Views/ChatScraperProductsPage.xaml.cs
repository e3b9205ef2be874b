/*
 * WPF code-behind for a user control whose layout and contents are all declared in its XAML
 * markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperProductsPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperProductsPage : UserControl
    {
        public ChatScraperProductsPage()
        {
            // InitializeComponent builds the declared element tree for this instance.
            InitializeComponent();
        }
    }
}
