/*
 * Sets the data context to the controller's view model before loading the markup, so bindings
 * resolve against it when first created.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Controller;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Views;

[ExcludeFromCodeCoverage(Justification = "View")]
public partial class ProductEditorView : UserControl
{
    public ProductEditorView(IProductEditorController controller)
    {
        DataContext = controller.ViewModel;
        InitializeComponent();
    }
}
