/*
 * Shows an element only when the bound PriceDirection equals the one configured on this converter
 * instance. Separate instances can therefore drive separate indicators, one per direction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Converters
{
    [ExcludeFromCodeCoverage]
    public class PriceDirectionToVisibilityConverter : IValueConverter
    {
        public PriceDirection PriceDirection { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-PriceDirection value gives Collapsed rather than Hidden, so the
            // element takes no layout space.
            if (value is not PriceDirection priceDirection)
            {
                return Visibility.Collapsed;
            }

            return priceDirection == this.PriceDirection
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
