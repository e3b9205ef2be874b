/*
 * Attached property that copies an integer onto a GridControlBand's VisibleIndex when the value
 * changes; the change handler unboxes the new value and passes it to an overload that does the
 * work.
 */
namespace Jalrenor.Gui.PriceGrid.Behaviors;

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;

[ExcludeFromCodeCoverage]
public static class BandVisibleIndexBehavior
{
    public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.RegisterAttached(
        "VisibleIndex",
        typeof(int),
        typeof(BandVisibleIndexBehavior),
        new UIPropertyMetadata(0, OnVisibleIndexChanged));

    public static int GetVisibleIndex(DependencyObject target) => (int)target.GetValue(VisibleIndexProperty);

    public static void SetVisibleIndex(DependencyObject target, int value) => target.SetValue(VisibleIndexProperty, value);

    private static void OnVisibleIndexChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) => OnVisibleIndexChanged(o, (int)e.NewValue);

    private static void OnVisibleIndexChanged(DependencyObject o, int newValue)
    {
        // Values below 1 are dropped, including the default 0, so only an index of 1 or more moves
        // the band.
        if (newValue < 1)
        {
            return;
        }

        if (o is not GridControlBand b)
        {
            return;
        }

        b.VisibleIndex = newValue;
    }
}
