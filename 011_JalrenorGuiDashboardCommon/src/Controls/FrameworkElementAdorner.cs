using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

/// <summary>
/// An adorner that shows one framework element over the adorned element. The child is placed by
/// its own horizontal and vertical alignment within the adorned element's bounds, then moved by
/// the offsets.
/// </summary>
[ExcludeFromCodeCoverage]
public class FrameworkElementAdorner : Adorner
{
    private FrameworkElement? _child;
    private readonly double _offsetX;
    private readonly double _offsetY;

    public FrameworkElementAdorner(FrameworkElement child, FrameworkElement adornedElement, double offsetX, double offsetY)
        : base(adornedElement)
    {
        _child = child;
        _offsetX = offsetX;
        _offsetY = offsetY;

        AddLogicalChild(child);
        AddVisualChild(child);
    }

    /// <summary>
    /// Detaches the child so it can be given to another parent once the adorner is removed.
    /// </summary>
    public void DisconnectChild()
    {
        if (_child is null) return;

        RemoveLogicalChild(_child);
        RemoveVisualChild(_child);
        _child = null;
    }

    protected override int VisualChildrenCount => _child is null ? 0 : 1;

    protected override Visual GetVisualChild(int index) => _child!;

    protected override IEnumerator LogicalChildren =>
        (_child is null ? Array.Empty<object>() : new object[] { _child }).GetEnumerator();

    protected override Size MeasureOverride(Size constraint)
    {
        _child?.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        return AdornedElement.RenderSize;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        if (_child is null) return finalSize;

        var adornedSize = AdornedElement.RenderSize;
        var width = _child.HorizontalAlignment == HorizontalAlignment.Stretch ? adornedSize.Width : _child.DesiredSize.Width;
        var height = _child.VerticalAlignment == VerticalAlignment.Stretch ? adornedSize.Height : _child.DesiredSize.Height;

        var x = _child.HorizontalAlignment switch
        {
            HorizontalAlignment.Center => (adornedSize.Width - width) / 2,
            HorizontalAlignment.Right => adornedSize.Width - width,
            _ => 0
        };
        var y = _child.VerticalAlignment switch
        {
            VerticalAlignment.Center => (adornedSize.Height - height) / 2,
            VerticalAlignment.Bottom => adornedSize.Height - height,
            _ => 0
        };

        _child.Arrange(new Rect(x + _offsetX, y + _offsetY, width, height));
        return finalSize;
    }
}
