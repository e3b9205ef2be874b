/*
 * WPF code-behind for a user control that contains no logic and relies entirely on its XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for ChatScraperPriceSummaryPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ChatScraperPriceSummaryPage : UserControl
    {
        public ChatScraperPriceSummaryPage()
        {
            // Loads the elements declared in the XAML into this control instance.
            InitializeComponent();
        }
    }
}
