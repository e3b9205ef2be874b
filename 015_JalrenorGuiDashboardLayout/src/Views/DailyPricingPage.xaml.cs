/*
 * WPF code-behind for a user control whose content is defined only by its XAML file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
    /// <summary>
    /// Interaction logic for DailyPricingPage.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DailyPricingPage : UserControl
    {
        public DailyPricingPage()
        {
            // Creates the XAML-declared elements for this control instance.
            InitializeComponent();
        }
    }
}
