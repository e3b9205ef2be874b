/*
 * A content control for a toolbar menu entry. It exposes two lines of text, a command, validation
 * text with an icon flag, an icon and two brushes, all as dependency properties for the template
 * to bind to. The class contains no logic beyond registering these properties and its default
 * style key.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public class ToolBarMenuItem : ContentControl
    {
        /// <summary>
        /// The first and second text lines are independent; either one may be left null.
        /// </summary>
        public static readonly DependencyProperty MenuTextLine1Property =
            DependencyProperty.Register(nameof(MenuTextLine1), typeof(string), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MenuTextLine2Property =
            DependencyProperty.Register(nameof(MenuTextLine2), typeof(string), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        /// <summary>
        /// An ICommand is stored here. Nothing in this class invokes it, so running it depends on
        /// what binds to it.
        /// </summary>
        public static readonly DependencyProperty MenuCommandProperty =
            DependencyProperty.Register(nameof(MenuCommand), typeof(ICommand), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        /// <summary>
        /// ValidationText and ShowValidationIcon are not linked in this class. Setting the text
        /// does not turn the icon on, so both must be set.
        /// </summary>
        public static readonly DependencyProperty ValidationTextProperty =
            DependencyProperty.Register(nameof(ValidationText), typeof(string), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ShowValidationIconProperty =
            DependencyProperty.Register(nameof(ShowValidationIcon), typeof(bool), typeof(ToolBarMenuItem), new UIPropertyMetadata(false));

        /// <summary>
        /// Typed as object, so the icon can be any content the template can present, such as an
        /// element or a resource; it defaults to null.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(object), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        /// <summary>
        /// Both brushes must be SolidColorBrush instances, because a value of another Brush type
        /// fails the property's type check. They default to null, and no fallback is supplied here.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            nameof(MouseOverBrush), typeof(SolidColorBrush), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty HighlightBrushProperty = DependencyProperty.Register(
            nameof(HighlightBrush), typeof(SolidColorBrush), typeof(ToolBarMenuItem), new UIPropertyMetadata(null));

        /// <summary>
        /// Overriding the default style key makes WPF apply a style keyed to ToolBarMenuItem
        /// instead of the ContentControl style.
        /// </summary>
        static ToolBarMenuItem() => 
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarMenuItem), new FrameworkPropertyMetadata(typeof(ToolBarMenuItem)));

        public string MenuTextLine1
        {
            get => (string)GetValue(MenuTextLine1Property);
            set => SetValue(MenuTextLine1Property, value);
        }

        public string MenuTextLine2
        {
            get => (string)GetValue(MenuTextLine2Property);
            set => SetValue(MenuTextLine2Property, value);
        }

        public ICommand MenuCommand
        {
            get => (ICommand)GetValue(MenuCommandProperty);
            set => SetValue(MenuCommandProperty, value);
        }

        public string ValidationText
        {
            get => (string)GetValue(ValidationTextProperty);
            set => SetValue(ValidationTextProperty, value);
        }

        public bool ShowValidationIcon
        {
            get => (bool)GetValue(ShowValidationIconProperty);
            set => SetValue(ShowValidationIconProperty, value);
        }

        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public SolidColorBrush MouseOverBrush
        {
            get => (SolidColorBrush)GetValue(MouseOverBrushProperty);
            set => SetValue(MouseOverBrushProperty, value);
        }

        public SolidColorBrush HighlightBrush
        {
            get => (SolidColorBrush)GetValue(HighlightBrushProperty);
            set => SetValue(HighlightBrushProperty, value);
        }
    }
}
