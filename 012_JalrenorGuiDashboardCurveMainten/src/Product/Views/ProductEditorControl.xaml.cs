/*
 * Code-behind for a XAML user control that only loads its markup and sets no data context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Views;

[ExcludeFromCodeCoverage(Justification = "View")]
public partial class ProductEditorControl : UserControl
{
    public ProductEditorControl()
    {
        InitializeComponent();
    }
}
