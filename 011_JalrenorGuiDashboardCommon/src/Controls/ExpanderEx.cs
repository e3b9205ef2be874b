/*
 * Expander subclass with its own default style key and two extra dependency properties: a flag for
 * the expander button, true by default, and the Dock side of that button, Right by default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public class ExpanderEx : Expander
{
    static ExpanderEx()
    {
        // The style key override makes WPF use the implicit style keyed by ExpanderEx; neither
        // property has a change callback, so their effect comes only from bindings in that style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderEx), new FrameworkPropertyMetadata(typeof(ExpanderEx)));
    }

    public static readonly DependencyProperty ExpanderButtonEnabledProperty =
        DependencyProperty.Register(nameof(ExpanderButtonEnabled), typeof(bool), typeof(ExpanderEx),
            new UIPropertyMetadata(true));

    public bool ExpanderButtonEnabled
    {
        get => (bool)GetValue(ExpanderButtonEnabledProperty);
        set => SetValue(ExpanderButtonEnabledProperty, value);
    }

    public static readonly DependencyProperty ExpanderButtonDockProperty =
        DependencyProperty.Register(nameof(ExpanderButtonDock), typeof(Dock), typeof(ExpanderEx),
            new UIPropertyMetadata(Dock.Right));

    public Dock ExpanderButtonDock
    {
        get => (Dock)GetValue(ExpanderButtonDockProperty);
        set => SetValue(ExpanderButtonDockProperty, value);
    }
}
