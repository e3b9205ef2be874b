using Jalrenor.Gui.Dashboard.Markets.Controllers;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Markets.Views;

/// <summary>
/// Interaction logic for MarketsView
/// </summary>
[ExcludeFromCodeCoverage] // nothing to unit test here
public partial class MarketsView2 : UserControl
{
    public MarketsView2(IMarketsDashboardController controller)
    {
        // DataContext and PageNumber are set before InitializeComponent, so the XAML bindings
        // first resolve against page 2.
        DataContext = controller.ViewModel;
        controller.ViewModel.PageNumber = 2;

        InitializeComponent();
    }
}
