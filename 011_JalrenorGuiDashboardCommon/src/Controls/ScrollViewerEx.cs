/*
 * A ScrollViewer subclass that adds an ExpansionFactor value for styles and bindings, with its own
 * default style key.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public class ScrollViewerEx : ScrollViewer
    {
        /// <summary>
        /// Defaults to 1.0. Nothing in this class reads the value; it is only stored for whatever
        /// binds to it.
        /// </summary>
        public static readonly DependencyProperty ExpansionFactorProperty =
            DependencyProperty.Register(nameof(ExpansionFactor), typeof(double), typeof(ScrollViewerEx),
                                         new UIPropertyMetadata(1.0));

        static ScrollViewerEx () =>
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ScrollViewerEx), new FrameworkPropertyMetadata(typeof(ScrollViewerEx)));

        public double ExpansionFactor
        {
            get => (double)GetValue(ExpansionFactorProperty);
            set => SetValue(ExpansionFactorProperty, value);
        }
    }
}
