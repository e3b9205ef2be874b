using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Markets.Views;

/// <summary>
/// UI control for markets dashboard
/// </summary>
[ExcludeFromCodeCoverage] // nothing to unit test here
public partial class MarketsDashboardControl : UserControl
{
    /// <summary>
    /// Only loads the XAML. Panels and toggles are declared in markup.
    /// </summary>
    public MarketsDashboardControl()
    {
        InitializeComponent();
    }
}
