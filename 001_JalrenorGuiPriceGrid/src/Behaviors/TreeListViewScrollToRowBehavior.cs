/*
 * Attached property that scrolls a TreeListView to bring a TenorPriceRowViewModel into view
 * whenever a different row is assigned.
 */
namespace Jalrenor.Gui.PriceGrid.Behaviors;

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

[ExcludeFromCodeCoverage]
public static class TreeListViewScrollToRowBehavior
{
    public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached(
        "Row",
        typeof(TenorPriceRowViewModel),
        typeof(TreeListViewScrollToRowBehavior),
        new UIPropertyMetadata(null, OnRowChanged));

    public static TenorPriceRowViewModel GetRow(DependencyObject target) => (TenorPriceRowViewModel)target.GetValue(RowProperty);

    public static void SetRow(DependencyObject target, TenorPriceRowViewModel value) => target.SetValue(RowProperty, value);

    private static void OnRowChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        // Targets that are not a TreeListView are ignored.
        if (obj is not TreeListView treeListView)
        {
            return;
        }

        // A null value does nothing. Because the callback runs only on a change, assigning the
        // same row again does not scroll a second time.
        if (args.NewValue is not TenorPriceRowViewModel rowViewModel)
        {
            return;
        }

        treeListView.ScrollIntoView(rowViewModel);
    }
}
