/*
 * Shows an element only when the bound price direction equals the PriceDirection set on this
 * converter instance. Any other value, including input that is not a PriceDirection, gives Hidden,
 * which keeps the element's layout space.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Markets.Common.Common;

namespace Jalrenor.Gui.PriceGrid.Converters;

[ExcludeFromCodeCoverage]
public class PriceDirectionToVisibilityConverter : IValueConverter
{
    public PriceDirection PriceDirection { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not PriceDirection priceDirection)
        {
            return Visibility.Hidden;
        }
        return priceDirection == PriceDirection ? Visibility.Visible : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
