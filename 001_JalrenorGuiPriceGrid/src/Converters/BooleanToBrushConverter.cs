/*
 * Maps a bool binding value to one of two settable brushes. When the matching brush is unset, it
 * falls back to a shared transparent brush. Non-bool input leaves the binding target as it is.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;

namespace Jalrenor.Gui.PriceGrid.Converters;

[ExcludeFromCodeCoverage]
public class BooleanToBrushConverter : IValueConverter
{
    /// <summary>
    /// Static, so every instance that lacks a brush falls back to this one transparent brush
    /// object.
    /// </summary>
    private static readonly SolidColorBrush DefaultBrush = new SolidColorBrush(Colors.Transparent);

    public SolidColorBrush? TrueBrush { get; set; }
    public SolidColorBrush? FalseBrush { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool boolValue)
        {
            return Binding.DoNothing;
        }

        if (boolValue)
        {
            return TrueBrush ?? DefaultBrush;
        }

        return FalseBrush ?? DefaultBrush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
