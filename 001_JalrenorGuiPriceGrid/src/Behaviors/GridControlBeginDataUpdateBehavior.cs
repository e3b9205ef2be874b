/*
 * Attached boolean that brackets a batch of data changes on a GridControl. Setting it to true
 * clears the selection and calls BeginDataUpdate; setting it back to false calls EndDataUpdate.
 */
namespace Jalrenor.Gui.PriceGrid.Behaviors;

using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;

[ExcludeFromCodeCoverage]
public static class GridControlBeginDataUpdateBehavior
{
    public static readonly DependencyProperty BeginDataUpdateProperty = DependencyProperty.RegisterAttached(
        "BeginDataUpdate",
        typeof(bool),
        typeof(GridControlBeginDataUpdateBehavior),
        new UIPropertyMetadata(false, OnBeginDataUpdateChanged));

    public static bool GetBeginDataUpdate(DependencyObject target) => (bool)target.GetValue(BeginDataUpdateProperty);

    public static void SetBeginDataUpdate(DependencyObject target, bool value) => target.SetValue(BeginDataUpdateProperty, value);

    private static void OnBeginDataUpdateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) => OnBeginDataUpdateChanged(o, (bool)e.NewValue);

    private static void OnBeginDataUpdateChanged(DependencyObject o, bool beginDataUpdate)
    {
        if (o is not GridControl gridControl)
        {
            return;
        }

        // The callback runs only when the value actually changes, so the begin and end calls
        // alternate. Because the default is false, the first call is always BeginDataUpdate.
        if (beginDataUpdate)
        {
            gridControl.UnselectAll();
            gridControl.BeginDataUpdate();
        }
        else
        {
            gridControl.EndDataUpdate();
        }
    }
}
