/*
 * Maps a row's tenor type to a background brush. Daily rows get DailyBrush and weekly rows get
 * WeeklyBrush. Any other enum value, null, or a value that is not a RowTenorType gets null, which
 * leaves the element with no background brush.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Jalrenor.Gui.Common.PriceGrid;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Converters
{
    [ExcludeFromCodeCoverage]
    public class DailyTenorBrushBackgroundConverter : IValueConverter
    {
        public SolidColorBrush DailyBrush { get; set; }
        public SolidColorBrush WeeklyBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not RowTenorType rowType)
            {
                return null;
            }

            return rowType switch
            {
                RowTenorType.DailyTenor => DailyBrush,
                RowTenorType.WeeklyTenor => WeeklyBrush,
                _ => null
            };
        }

        /// <summary>
        /// One-way only: DoNothing leaves the source untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
