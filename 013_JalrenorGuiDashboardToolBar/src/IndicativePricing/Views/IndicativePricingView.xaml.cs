/*
 * Code-behind for the indicative pricing view, which takes its view model from the injected
 * controller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Views;

/// <summary>
/// Interaction logic for IndicativePricingView.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class IndicativePricingView : UserControl
{
    public IndicativePricingView(IIndicativePricingViewModelController controller)
    {
        // DataContext is assigned before InitializeComponent, so bindings in the loaded XAML
        // already find the view model.
        DataContext = controller.ViewModel;
        InitializeComponent();
    }
}
