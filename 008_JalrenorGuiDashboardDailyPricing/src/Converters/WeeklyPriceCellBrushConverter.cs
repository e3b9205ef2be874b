/*
 * Chooses a weekly cell brush from two flags: values[0] is editable and values[1] is changed. A
 * non-editable cell takes ReadOnlyBrush regardless of changes. An editable cell takes ChangedBrush
 * or UnChangedBrush.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Converters
{
    [ExcludeFromCodeCoverage]
    public class WeeklyPriceCellBrushConverter : IMultiValueConverter
    {
        public SolidColorBrush ReadOnlyBrush { get; set; }
        public SolidColorBrush ChangedBrush { get; set; }
        public SolidColorBrush UnChangedBrush { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The multi-binding must supply at least two values. If either is not a bool,
            // DoNothing keeps the brush the target already has.
            if (values[0] is bool isEditable)
            {
            }
            else
            {
                return Binding.DoNothing;
            }

            if (values[1] is bool hasChanged)
            {
            }
            else
            {
                return Binding.DoNothing;
            }

            if (!isEditable)
            {
                return ReadOnlyBrush;
            }

            return hasChanged
                ? ChangedBrush
                : UnChangedBrush;
        }

        /// <summary>
        /// Returns an empty array, so the bound flags are never written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return Array.Empty<object>();
        }
    }
}
