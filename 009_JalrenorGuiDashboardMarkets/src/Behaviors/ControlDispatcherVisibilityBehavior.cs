/*
 * A behavior that lets a bound boolean show or collapse the control it is attached to. The change
 * is posted to the application dispatcher instead of being applied inside the property-changed
 * callback.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Behaviors
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Mvvm.UI.Interactivity;

    [ExcludeFromCodeCoverage]
    public class ControlDispatcherVisibilityBehavior : Behavior<Control>
    {
        /// <summary>
        /// The default is false. WPF runs the callback only when the value actually changes, so a
        /// value that stays false never collapses the control.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(
            nameof(IsVisible),
            typeof(bool),
            typeof(ControlDispatcherVisibilityBehavior),
            new PropertyMetadata(false, OnIsVisibleChanged));

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        private static void OnIsVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var helper = (ControlDispatcherVisibilityBehavior)obj;
            var isVisible = (bool)args.NewValue;
            Visibility visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;

            // The visibility is set later, at Input priority. AssociatedObject is read when the
            // queued action runs, not when the property changes.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                new Action(() => helper.AssociatedObject.SetValue(UIElement.VisibilityProperty, visibility))
            );
        }
    }
}
