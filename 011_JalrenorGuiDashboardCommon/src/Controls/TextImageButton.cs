/*
 * A Button subclass that carries an Image for its template to show next to its text, using a style
 * keyed to this type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public class TextImageButton : Button
    {
        /// <summary>
        /// Image Dependency Property
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(Image), typeof(TextImageButton),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the Image property.
        /// </summary>
        public Image Image
        {
            get => (Image)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        /// <summary>
        /// The default style key tells WPF to look for a style keyed to TextImageButton rather than
        /// the Button style.
        /// </summary>
        static TextImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextImageButton), new FrameworkPropertyMetadata(typeof (TextImageButton)));
        }
    }
}
