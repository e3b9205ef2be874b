using System.Windows;
using DevExpress.Xpf.Grid;

namespace Jalrenor.Gui.PriceGrid.Controls;

/// <summary>
/// A grid band that also carries the position it was moved to (AdjustedVisibleIndex, bound two-way to the
/// band header's AdjustedVisibleIndex so the band order can be saved).
/// </summary>
public class GridControlBandEx : GridControlBand
{
    public static readonly DependencyProperty AdjustedVisibleIndexProperty = DependencyProperty.Register(
        nameof(AdjustedVisibleIndex), typeof(int), typeof(GridControlBandEx),
        new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public int AdjustedVisibleIndex
    {
        get => (int)GetValue(AdjustedVisibleIndexProperty);
        set => SetValue(AdjustedVisibleIndexProperty, value);
    }
}
