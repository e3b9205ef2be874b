/*
 * Code-behind for the markets filter user control; the constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
namespace Jalrenor.Gui.Markets.Common.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MarketsFilterView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MarketsFilterView : UserControl
    {
        public MarketsFilterView()
        {
            this.InitializeComponent();
        }
    }
}
