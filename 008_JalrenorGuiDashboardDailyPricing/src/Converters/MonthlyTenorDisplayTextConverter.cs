/*
 * Shows an EfpMonthItem as the upper-cased abbreviated month name of its tenor. Under an English
 * current culture, a tenor in month 3 becomes "MAR". The name comes from the thread's current
 * culture, not the culture argument.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Converters
{
    [ExcludeFromCodeCoverage]
    public class MonthlyTenorDisplayTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EfpMonthItem item)
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(item.Tenor.Month)
                    .ToUpper();
            }

            // Any other value, including null, displays nothing.
            return null; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: editing the text cannot produce an item.
            throw new NotSupportedException();
        }
    }
}
