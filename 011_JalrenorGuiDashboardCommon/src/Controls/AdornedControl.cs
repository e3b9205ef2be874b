/*
 * A second set of attached properties that overlays a templated Control on a FrameworkElement
 * through its adorner layer. Changing IsAdornerVisible calls ShowOrHideAdornerInternal, which
 * re-reads the flag and shows or hides. Showing builds a Control from AdornerTemplate, the
 * element's DataContext and the two alignments, wraps it with the two offsets in a
 * FrameworkElementAdorner, records it on the element and adds it to the element's adorner layer if
 * one exists. Hiding looks up the recorded adorner, removes it from the layer and clears the
 * record.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public static class AdornedControl
    {
        /// <summary>
        /// Registered with null metadata, so the default is null and setting it triggers no
        /// callback; the template is read only when an overlay is shown.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateProperty =
            DependencyProperty.RegisterAttached("AdornerTemplate", typeof(ControlTemplate), typeof(AdornedControl),
                null);

        public static ControlTemplate GetAdornerTemplate(DependencyObject target)
        {
            return (ControlTemplate)target.GetValue(AdornerTemplateProperty);
        }

        public static void SetAdornerTemplate(DependencyObject target, ControlTemplate value)
        {
            target.SetValue(AdornerTemplateProperty, value);
        }

        /// <summary>
        /// Defaults to false; setting it to true while the element has an adorner layer adds the
        /// overlay.
        /// </summary>
        public static readonly DependencyProperty IsAdornerVisibleProperty =
            DependencyProperty.RegisterAttached("IsAdornerVisible", typeof(bool), typeof(AdornedControl),
                new FrameworkPropertyMetadata(OnIsAdornerVisibleChanged));

        public static bool GetIsAdornerVisible(DependencyObject target)
        {
            return (bool)target.GetValue(IsAdornerVisibleProperty);
        }

        public static void SetIsAdornerVisible(DependencyObject target, bool value)
        {
            target.SetValue(IsAdornerVisibleProperty, value);
        }

        /// <summary>
        /// Reads the property again instead of using e, so the current value decides between show
        /// and hide.
        /// </summary>
        private static void OnIsAdornerVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ShowOrHideAdornerInternal(obj);
        }

        /// <summary>
        /// Defaults to Left; applied to the overlay Control inside the adorner.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(HorizontalAlignment),
                typeof(AdornedControl), new FrameworkPropertyMetadata(HorizontalAlignment.Left));

        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject target)
        {
            return (HorizontalAlignment)target.GetValue(HorizontalAlignmentProperty);
        }

        public static void SetHorizontalAlignment(DependencyObject target, HorizontalAlignment value)
        {
            target.SetValue(HorizontalAlignmentProperty, value);
        }

        /// <summary>
        /// Defaults to Center; like the horizontal value it is read only at show time.
        /// </summary>
        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.RegisterAttached("VerticalAlignment", typeof(VerticalAlignment),
                typeof(AdornedControl), new FrameworkPropertyMetadata(VerticalAlignment.Center));

        public static VerticalAlignment GetVerticalAlignment(DependencyObject target)
        {
            return (VerticalAlignment)target.GetValue(VerticalAlignmentProperty);
        }

        public static void SetVerticalAlignment(DependencyObject target, VerticalAlignment value)
        {
            target.SetValue(VerticalAlignmentProperty, value);
        }

        /// <summary>
        /// With no metadata the offset defaults to 0.0; both offsets are read at show time and
        /// handed to the adorner.
        /// </summary>
        public static readonly DependencyProperty AdornerOffsetXProperty =
            DependencyProperty.RegisterAttached("AdornerOffsetX", typeof(double), typeof(AdornedControl));

        public static double GetAdornerOffsetX(DependencyObject target)
        {
            return (double)target.GetValue(AdornerOffsetXProperty);
        }

        public static void SetAdornerOffsetX(DependencyObject target, double value)
        {
            target.SetValue(AdornerOffsetXProperty, value);
        }

        public static readonly DependencyProperty AdornerOffsetYProperty =
            DependencyProperty.RegisterAttached("AdornerOffsetY", typeof(double), typeof(AdornedControl));

        public static double GetAdornerOffsetY(DependencyObject target)
        {
            return (double)target.GetValue(AdornerOffsetYProperty);
        }

        public static void SetAdornerOffsetY(DependencyObject target, double value)
        {
            target.SetValue(AdornerOffsetYProperty, value);
        }

        private static void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Routes a Loaded event to the same show-or-hide decision as the property callback.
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

        /// <summary>
        /// Creates a new adorner and overwrites whatever adorner was recorded on the element
        /// before.
        /// </summary>
        private static void ShowAdornerInternal(DependencyObject obj)
        {
            if (obj is not FrameworkElement fe)
            {
                return;
            }

            var adornerTemplate = (ControlTemplate)fe.GetValue(AdornerTemplateProperty);

            var horizontalAlignment = (HorizontalAlignment)fe.GetValue(HorizontalAlignmentProperty);
            var verticalAlignment = (VerticalAlignment)fe.GetValue(VerticalAlignmentProperty);
            var offsetX = (double)fe.GetValue(AdornerOffsetXProperty);
            var offsetY = (double)fe.GetValue(AdornerOffsetYProperty);
            var dataContext = fe.DataContext;

            // For example, with no alignments or offsets set, the overlay is Left and Center
            // aligned and the adorner gets offsets 0.0 and 0.0.
            var newAdorner = new FrameworkElementAdorner(new Control
            {
                Template = adornerTemplate,
                DataContext = dataContext,
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment
            }, fe, offsetX, offsetY);
            // Recorded before the layer lookup, so the record exists even when no layer is found
            // and nothing is added.
            fe.SetValue(FrameworkElementAdornerProperty, newAdorner);

            var adornerLayer = AdornerLayer.GetAdornerLayer(fe);
            // GetAdornerLayer returns null when no adorner layer is above the element; then the
            // adorner is recorded but not shown.
            adornerLayer?.Add(newAdorner);
        }

        private static void HideAdornerInternal(DependencyObject obj)
        {
            if (obj is not FrameworkElement fe)
            {
                return;
            }

            var adorner = (FrameworkElementAdorner)fe.GetValue(FrameworkElementAdornerProperty);
            // No recorded adorner means nothing to remove.
            if (adorner == null)
            {
                return;
            }

            var adornerLayer = AdornerLayer.GetAdornerLayer(fe);
            // Without a layer the record is kept and nothing is removed.
            if (adornerLayer == null)
            {
                return;
            }

            adornerLayer.Remove(adorner);

            // Called only after the adorner has left the layer; clearing the record last makes a
            // second hide return at the null check.
            adorner.DisconnectChild();
            fe.SetValue(FrameworkElementAdornerProperty, null);
        }

        /// <summary>
        /// Private per-element slot holding the adorner last created for that element.
        /// </summary>
        private static readonly DependencyProperty FrameworkElementAdornerProperty =
                    DependencyProperty.RegisterAttached("FrameworkElementAdorner", typeof(FrameworkElementAdorner), typeof(AdornedControl), new FrameworkPropertyMetadata());
        }

    }
