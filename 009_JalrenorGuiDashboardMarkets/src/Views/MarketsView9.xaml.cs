using Jalrenor.Gui.Dashboard.Markets.Controllers;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Markets.Views;

/// <summary>
/// Interaction logic for MarketsView
/// </summary>
[ExcludeFromCodeCoverage] // nothing to unit test here
public partial class MarketsView9 : UserControl
{
    public MarketsView9(IMarketsDashboardController controller)
    {
        // DataContext and PageNumber are set before InitializeComponent, so the XAML bindings
        // first resolve against page 9.
        DataContext = controller.ViewModel;
        controller.ViewModel.PageNumber = 9;

        InitializeComponent();
    }
}
