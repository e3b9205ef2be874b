using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Views;

[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Ok for now")]
[ExcludeFromCodeCoverage]
public partial class DailyPricingControl : UserControl
{
    public DailyPricingControl()
    {
        InitializeComponent();
    }

    private void OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
    {
        // Clearing the selection raises this with no new item, and then there is nothing to scroll
        // to.
        if (e.NewItem == null) return;
        DailyPriceGridControl.View.ScrollIntoView(e.NewItem);
    }
}
