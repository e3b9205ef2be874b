/*
 * Hosts the daily pricing screen and takes its binding context from the container-supplied
 * controller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Views;

[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Ok for now")]
[ExcludeFromCodeCoverage]
public partial class DailyPricingView : UserControl
{
    public DailyPricingView(IDailyPricingViewModelController controller)
    {
        // Set before InitializeComponent so the XAML bindings start with the view model.
        DataContext = controller.ViewModel;
        InitializeComponent();
    }
}
