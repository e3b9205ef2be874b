/*
 * Code-behind for the indicative pricing control; it only loads its XAML and is excluded from
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Controls;

/// <summary>
/// Interaction logic for IndicativePricingControl.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class IndicativePricingControl : UserControl
{
    public IndicativePricingControl()
    {
        InitializeComponent();
    }
}
