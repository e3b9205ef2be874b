/*
 * Shows and hides a floating content box beside a ComboBoxEditEx, so the read-only popup blocking
 * and Tab-closing come from the base class. A change of IsAdornerVisible runs a callback that
 * builds a ContentControl from AdornerTemplate, AdornerText, AdornerWidth and the current
 * ActualHeight. The callback wraps it in a FrameworkElementAdorner with the X and Y offsets and
 * adds it to the nearest adorner layer. The created adorner is kept in the FrameworkElementAdorner
 * property, and hiding uses it to remove and detach that same instance. Settings are sampled only
 * at show time.
 */
using Jalrenor.Gui.Dashboard.Common.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Controls
{
    /// <summary>
    /// Derives from <see cref="ComboBoxEditEx" /> so that we can tweak the
    /// behaviour without affecting the look and feel of
    /// <see cref="ComboBoxEditEx" />
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AdornedComboBoxEdit : ComboBoxEditEx
    {
        #region Dependency Properties

        /// <summary>
        /// Template for the adorner's ContentControl. Because there is no change callback, edits
        /// take effect only on the next show.
        /// </summary>
        public static readonly DependencyProperty AdornerTemplateProperty =
            DependencyProperty.Register(
                "AdornerTemplate",
                typeof(ControlTemplate),
                typeof(AdornedComboBoxEdit),
                new PropertyMetadata(null)
            );

        public ControlTemplate AdornerTemplate
        {
            get => (ControlTemplate)GetValue(AdornerTemplateProperty);
            set => SetValue(AdornerTemplateProperty, value);
        }

        /// <summary>
        /// Text placed as the ContentControl's Content when the adorner is built. The default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty AdornerTextProperty =
            DependencyProperty.Register(
                "AdornerText",
                typeof(string),
                typeof(AdornedComboBoxEdit),
                new FrameworkPropertyMetadata(null)
            );

        public string AdornerText
        {
            get => (string)GetValue(AdornerTextProperty);
            set => SetValue(AdornerTextProperty, value);
        }

        /// <summary>
        /// Visibility switch whose callback fires only on an actual value change. The default is
        /// false, so the first assignment of false leaves things as they are.
        /// </summary>
        public static readonly DependencyProperty IsAdornerVisibleProperty =
            DependencyProperty.Register(
                "IsAdornerVisible",
                typeof(bool),
                typeof(AdornedComboBoxEdit),
                new FrameworkPropertyMetadata(OnIsAdornerVisibleChanged)
            );

        public bool IsAdornerVisible
        {
            get => (bool)GetValue(IsAdornerVisibleProperty);
            set => SetValue(IsAdornerVisibleProperty, value);
        }

        /// <summary>
        /// Non-AdornedComboBoxEdit senders are ignored. Otherwise the current value picks show or
        /// hide.
        /// </summary>
        private static void OnIsAdornerVisibleChanged(DependencyObject obj,
                                                      DependencyPropertyChangedEventArgs e)
        {
            if (obj is not AdornedComboBoxEdit adornedFrameworkElement)
            {
                return;
            }

            ShowOrHideAdornerInternal(adornedFrameworkElement);
        }

        /// <summary>
        /// Passed straight to the FrameworkElementAdorner constructor at show time. The default is
        /// 0.0 since no metadata is given.
        /// </summary>
        public static readonly DependencyProperty AdornerOffsetXProperty =
            DependencyProperty.Register(
                "AdornerOffsetX",
                typeof(double),
                typeof(AdornedComboBoxEdit)
            );

        public double AdornerOffsetX
        {
            get => (double)GetValue(AdornerOffsetXProperty);
            set => SetValue(AdornerOffsetXProperty, value);
        }

        public static readonly DependencyProperty AdornerOffsetYProperty =
            DependencyProperty.Register(
                "AdornerOffsetY",
                typeof(double),
                typeof(AdornedComboBoxEdit)
            );

        public double AdornerOffsetY
        {
            get => (double)GetValue(AdornerOffsetYProperty);
            set => SetValue(AdornerOffsetYProperty, value);
        }

        /// <summary>
        /// Default 0.0, so an unset width yields a zero-width box. Height is not configurable here
        /// and follows the combo box's ActualHeight.
        /// </summary>
        public static readonly DependencyProperty AdornerWidthProperty =
            DependencyProperty.Register(
                "AdornerWidth",
                typeof(double),
                typeof(AdornedComboBoxEdit)
            );

        public double AdornerWidth
        {
            get => (double)GetValue(AdornerWidthProperty);
            set => SetValue(AdornerWidthProperty, value);
        }

        /// <summary>
        /// Remembers the adorner that was shown, which the hide path needs to remove it. It is
        /// registered as attached but accessed only through the instance property.
        /// </summary>
        public static readonly DependencyProperty FrameworkElementAdornerProperty =
            DependencyProperty.RegisterAttached(
                "FrameworkElementAdorner",
                typeof(FrameworkElementAdorner),
                typeof(AdornedComboBoxEdit),
                new FrameworkPropertyMetadata()
            );

        public FrameworkElementAdorner FrameworkElementAdorner
        {
            get => (FrameworkElementAdorner)GetValue(FrameworkElementAdornerProperty);
            set => SetValue(FrameworkElementAdornerProperty, value);
        }

        #endregion Dependency Properties

        #region Private Methods

        private static void ShowOrHideAdornerInternal(AdornedComboBoxEdit adornedFrameworkElement)
        {
            if (adornedFrameworkElement.IsAdornerVisible)
            {
                ShowAdornerInternal(adornedFrameworkElement);
            }
            else
            {
                HideAdornerInternal(adornedFrameworkElement);
            }
        }

        private static void ShowAdornerInternal(AdornedComboBoxEdit adornedFrameworkElement)
        {
            // Takes its size from both properties. For example, AdornerWidth 150 and an
            // ActualHeight of 24 give a 150 by 24 box, centred horizontally and bottom aligned. If
            // shown before layout, ActualHeight is 0 and so is the height.
            var contentControl = new ContentControl
                                 {
                                     Template            = adornedFrameworkElement.AdornerTemplate,
                                     HorizontalAlignment = HorizontalAlignment.Center,
                                     VerticalAlignment   = VerticalAlignment.Bottom,
                                     Width               = adornedFrameworkElement.AdornerWidth,
                                     Height              = adornedFrameworkElement.ActualHeight,
                                     Content             = adornedFrameworkElement.AdornerText
                                 };

            var adorner = new FrameworkElementAdorner(
                                                      contentControl,
                                                      adornedFrameworkElement,
                                                      adornedFrameworkElement.AdornerOffsetX,
                                                      adornedFrameworkElement.AdornerOffsetY
                                                     );

            // Assigned before looking for a layer, so the property holds the adorner whether or
            // not it is actually added.
            adornedFrameworkElement.FrameworkElementAdorner = adorner;

            // Walks up the visual tree for a layer. The result is null when the control has no
            // adorner layer above it, and Add is then skipped.
            var adornerLayer = AdornerLayer.GetAdornerLayer(adornedFrameworkElement);

            adornerLayer?.Add(adorner);
        }

        private static void HideAdornerInternal(AdornedComboBoxEdit adornedFrameworkElement)
        {
            var adorner = adornedFrameworkElement.FrameworkElementAdorner;

            if (adorner == null)
            {
                return;
            }

            // Looks the layer up from the adorner. A missing layer ends the method with the
            // reference still stored.
            var adornerLayer = AdornerLayer.GetAdornerLayer(adorner);

            if (adornerLayer == null)
            {
                return;
            }

            // The order is remove from the layer, disconnect the child, and then forget the
            // reference.
            adornerLayer.Remove(adorner);
            adorner.DisconnectChild();
            adornedFrameworkElement.FrameworkElementAdorner = null;
        }

        #endregion Private Methods
    }
}
