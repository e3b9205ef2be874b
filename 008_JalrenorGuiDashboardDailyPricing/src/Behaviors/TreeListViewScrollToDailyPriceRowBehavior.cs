/*
 * Attached property that, once set on a TreeListView, scrolls the view to the
 * DailyPriceRowViewModel it is given. The callback runs only when the value changes, so setting
 * the same row again does not scroll.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Behaviors;

[ExcludeFromCodeCoverage]
public static class TreeListViewScrollToDailyPriceRowBehavior
{
    public static readonly DependencyProperty SelectedRowProperty = DependencyProperty.RegisterAttached(
        "SelectedRow",
        typeof(DailyPriceRowViewModel),
        typeof(TreeListViewScrollToDailyPriceRowBehavior),
        new UIPropertyMetadata(null, OnRowChanged));

    public static DailyPriceRowViewModel? GetSelectedRow(DependencyObject target)
    {
        return (DailyPriceRowViewModel?)target.GetValue(SelectedRowProperty);
    }

    public static void SetSelectedRow(DependencyObject target, DailyPriceRowViewModel? value)
    {
        target.SetValue(SelectedRowProperty, value);
    }

    private static void OnRowChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not TreeListView treeListView)
        {
            return;
        }

        // A null value, or a value that is not a row, leaves the scroll position as it is.
        if (args.NewValue is not DailyPriceRowViewModel row)
        {
            return;
        }

        treeListView.ScrollIntoView(row);
    }
}
