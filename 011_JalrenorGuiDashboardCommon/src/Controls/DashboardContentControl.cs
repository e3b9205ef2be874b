/*
 * Content control with its own default style key and two dependency properties: a string header,
 * null by default, and a read-only flag for it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public class DashboardContentControl : ContentControl
{
    static DashboardContentControl()
    {
        // Overriding DefaultStyleKey makes WPF look up the implicit style keyed by this type, so
        // its look comes from that style rather than ContentControl's.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DashboardContentControl), new FrameworkPropertyMetadata(typeof(DashboardContentControl)));
    }

    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string),
        typeof(DashboardContentControl), new UIPropertyMetadata(null));
    public string Header
    {
        get => (string)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    /// <summary>
    /// Defaults to true; neither property has a change callback, so any effect comes from bindings
    /// in the style.
    /// </summary>
    public static readonly DependencyProperty HeaderIsReadonlyProperty = DependencyProperty.Register(nameof(HeaderIsReadonly), typeof(bool),
        typeof(DashboardContentControl), new UIPropertyMetadata(true));
    public bool HeaderIsReadonly
    {
        get => (bool)GetValue(HeaderIsReadonlyProperty);
        set => SetValue(HeaderIsReadonlyProperty, value);
    }
}
