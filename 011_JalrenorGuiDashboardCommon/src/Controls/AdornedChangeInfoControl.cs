/*
 * Attached properties that place a templated overlay over a FrameworkElement in its adorner layer
 * and remove it again. Changing IsAdornerVisible, or the element's Loaded event (hooked when
 * AdornerTemplate is set), leads to ShowOrHideAdornerInternal, which reads the current flag and
 * either builds a new adorner or removes the stored one. The overlay is a plain Control that takes
 * the element's DataContext plus the alignment and offset values read at show time, so later
 * changes to those values take effect only on the next show. The adorner shown for an element is
 * kept in a private attached property on that element, which is how hiding finds it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public static class AdornedChangeInfoControl
{
    public static bool GetIsAdornerVisible(DependencyObject target)
    {
        return (bool)target.GetValue(IsAdornerVisibleProperty);
    }

    public static void SetIsAdornerVisible(DependencyObject target, bool value)
    {
        target.SetValue(IsAdornerVisibleProperty, value);
    }

    /// <summary>
    /// The old and new values in e are ignored and the property is read again, so this callback and
    /// the Loaded handler share one decision path.
    /// </summary>
    private static void OnIsAdornerVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ShowOrHideAdornerInternal(obj);
    }

    public static ControlTemplate GetAdornerTemplate(DependencyObject target)
    {
        return (ControlTemplate)target.GetValue(AdornerTemplateProperty);
    }

    public static void SetAdornerTemplate(DependencyObject target, ControlTemplate value)
    {
        target.SetValue(AdornerTemplateProperty, value);
    }

    /// <summary>
    /// Defaults to false, so an element shows no overlay until the flag is set to true.
    /// </summary>
    public static readonly DependencyProperty IsAdornerVisibleProperty =
        DependencyProperty.RegisterAttached("IsAdornerVisible", typeof(bool), typeof(AdornedChangeInfoControl), new FrameworkPropertyMetadata(OnIsAdornerVisibleChanged));

    public static readonly DependencyProperty AdornerTemplateProperty =
        DependencyProperty.RegisterAttached("AdornerTemplate", typeof(ControlTemplate), typeof(AdornedChangeInfoControl), new FrameworkPropertyMetadata(OnAdornerTemplateChanged));

    /// <summary>
    /// Showing waits for Loaded because GetAdornerLayer returns null for an element not yet in a
    /// visual tree that has an adorner layer, and then the show adds nothing to any layer. Objects
    /// that are not FrameworkElement get no Loaded hook.
    /// </summary>
    private static void OnAdornerTemplateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        if (obj is not FrameworkElement fe)
        {
            return;
        }

        fe.Loaded += FrameworkElement_Loaded;
    }

    public static HorizontalAlignment GetHorizontalAlignment(DependencyObject target)
    {
        return (HorizontalAlignment)target.GetValue(HorizontalAlignmentProperty);
    }

    public static void SetHorizontalAlignment(DependencyObject target, HorizontalAlignment value)
    {
        target.SetValue(HorizontalAlignmentProperty, value);
    }

    /// <summary>
    /// The alignment defaults are Left here and Center for vertical; both are applied to the
    /// overlay Control, not to the adorned element.
    /// </summary>
    public static readonly DependencyProperty HorizontalAlignmentProperty =
        DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(HorizontalAlignment), typeof(AdornedChangeInfoControl), new FrameworkPropertyMetadata(HorizontalAlignment.Left));

    public static VerticalAlignment GetVerticalAlignment(DependencyObject target)
    {
        return (VerticalAlignment)target.GetValue(VerticalAlignmentProperty);
    }

    public static void SetVerticalAlignment(DependencyObject target, VerticalAlignment value)
    {
        target.SetValue(VerticalAlignmentProperty, value);
    }

    public static readonly DependencyProperty VerticalAlignmentProperty =
        DependencyProperty.RegisterAttached("VerticalAlignment", typeof(VerticalAlignment), typeof(AdornedChangeInfoControl), new FrameworkPropertyMetadata(VerticalAlignment.Center));

    public static double GetAdornerOffsetX(DependencyObject target)
    {
        return (double)target.GetValue(AdornerOffsetXProperty);
    }

    public static void SetAdornerOffsetX(DependencyObject target, double value)
    {
        target.SetValue(AdornerOffsetXProperty, value);
    }

    public static readonly DependencyProperty AdornerOffsetXProperty =
        DependencyProperty.Register("AdornerOffsetX", typeof(double), typeof(AdornedChangeInfoControl));

    public static double GetAdornerOffsetY(DependencyObject target)
    {
        return (double)target.GetValue(AdornerOffsetYProperty);
    }

    public static void SetAdornerOffsetY(DependencyObject target, double value)
    {
        target.SetValue(AdornerOffsetYProperty, value);
    }

    public static readonly DependencyProperty AdornerOffsetYProperty =
        DependencyProperty.Register("AdornerOffsetY", typeof(double), typeof(AdornedChangeInfoControl));

    private static void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
    {
        // Runs the same show-or-hide decision as the property callback, now that the element is
        // loaded.
        ShowOrHideAdornerInternal(sender as DependencyObject);
    }

    private static void ShowOrHideAdornerInternal(DependencyObject obj)
    {
        var isVisible = (bool)obj.GetValue(IsAdornerVisibleProperty);
        if (isVisible)
        {
            ShowAdornerInternal(obj);
        }
        else
        {
            HideAdornerInternal(obj);
        }
    }

    private static void ShowAdornerInternal(DependencyObject obj)
    {
        if (obj is not FrameworkElement fe)
        {
            return;
        }

        // Any stored overlay is removed first, so showing twice in a row replaces the first
        // adorner rather than adding a second one.
        HideAdornerInternal(fe);

        var adornerTemplate = (ControlTemplate)fe.GetValue(AdornerTemplateProperty);

        var horizontalAlignment = (HorizontalAlignment)fe.GetValue(HorizontalAlignmentProperty);
        var verticalAlignment = (VerticalAlignment)fe.GetValue(VerticalAlignmentProperty);
        var offsetX = (double)fe.GetValue(AdornerOffsetXProperty);
        var offsetY = (double)fe.GetValue(AdornerOffsetYProperty);
        var dataContext = fe.DataContext;

        // Values are copied into the overlay once; its template is AdornerTemplate, null if never
        // set, and the offsets go to FrameworkElementAdorner together with the adorned element.
        var newAdorner = new FrameworkElementAdorner(new Control
        {
            Template = adornerTemplate,
            DataContext = dataContext,
            HorizontalAlignment = horizontalAlignment,
            VerticalAlignment = verticalAlignment
        }, fe, offsetX, offsetY);
        // Stored before the layer lookup, so the reference is recorded even when no layer is found
        // and nothing is added.
        fe.SetValue(FrameworkElementAdornerProperty, newAdorner);

        var adornerLayer = AdornerLayer.GetAdornerLayer(fe);
        adornerLayer?.Add(newAdorner);
    }

    private static void HideAdornerInternal(DependencyObject obj)
    {
        if (obj is not FrameworkElement fe)
        {
            return;
        }

        // A null value means no overlay is recorded, so hiding an element without one does
        // nothing.
        var adorner = (FrameworkElementAdorner)fe.GetValue(FrameworkElementAdornerProperty);
        if (adorner == null)
        {
            return;
        }

        var adornerLayer = AdornerLayer.GetAdornerLayer(fe);
        // Without a layer the stored adorner is left in place and not cleared.
        if (adornerLayer == null)
        {
            return;
        }

        // The adorner leaves the layer first, then DisconnectChild is called on it, and only then
        // is the record cleared, so a later hide returns early at the null check.
        adornerLayer.Remove(adorner);

        adorner.DisconnectChild();
        fe.SetValue(FrameworkElementAdornerProperty, null);
    }

    /// <summary>
    /// Private per-element slot for the current adorner; ShowAdornerInternal sets it and
    /// HideAdornerInternal clears it.
    /// </summary>
    private static readonly DependencyProperty FrameworkElementAdornerProperty =
        DependencyProperty.RegisterAttached("FrameworkElementAdorner", typeof(FrameworkElementAdorner), typeof(AdornedChangeInfoControl), new FrameworkPropertyMetadata());
}
