/*
 * Turns a bool binding value into a uniform WPF border thickness: true gives 3 on every side and
 * false gives 0. Any other value leaves the target unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.PriceGrid.Converters;

[ExcludeFromCodeCoverage]
public class BooleanToBorderThicknessConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        const int ThickBorder = 3;
        const int ThinBorder = 0;

        if (value is not bool boolValue)
        {
            return Binding.DoNothing;
        }

        return new Thickness(boolValue ? ThickBorder : ThinBorder);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
