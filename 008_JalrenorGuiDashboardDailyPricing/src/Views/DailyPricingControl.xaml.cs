using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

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

    /// <summary>
    /// A spin of a margin cell is a spin of its row's premium; the editor steps the margin once the spin is raised.
    /// </summary>
    private void OnMarginSpin(object sender, SpinEventArgs e)
    {
        ((TenorPremiumViewModel)((EditGridCellData)((SpinEdit)sender).DataContext).Value!).Model().RaiseMarginSpinUpdate();
    }
}
