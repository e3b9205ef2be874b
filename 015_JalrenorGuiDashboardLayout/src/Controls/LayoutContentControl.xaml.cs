/*
 * A ContentControl whose only change is to point its default style lookup at a style keyed on its
 * own type, so its look comes from a theme template.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Controls
{
    [ExcludeFromCodeCoverage]
    public class LayoutContentControl : ContentControl
    {
        static LayoutContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutContentControl), new FrameworkPropertyMetadata(typeof(LayoutContentControl)));
        }
    }
}
