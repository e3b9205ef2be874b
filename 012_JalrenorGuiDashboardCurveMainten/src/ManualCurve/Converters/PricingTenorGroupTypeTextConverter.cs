/*
 * Turns a pricing tenor group type into one of two configurable texts for a WPF binding: MONTH
 * maps to MonthlyGroupTypeMaxPeriodsText and every other group type maps to
 * DailyGroupTypeMaxPeriodsText.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Converters;

[ExcludeFromCodeCoverage]
public class PricingTenorGroupTypeTextConverter : IValueConverter
{
    public string? MonthlyGroupTypeMaxPeriodsText { get; set; }
    public string? DailyGroupTypeMaxPeriodsText { get; set; }
        
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is PricingTenorGroupType groupType)
        {
            if (groupType == PricingTenorGroupType.MONTH)                    
            {
                return MonthlyGroupTypeMaxPeriodsText!;
            }

            return DailyGroupTypeMaxPeriodsText!;
        }

        // Any value that is not a group type, null included, leaves the binding target's current
        // value untouched.
        return Binding.DoNothing;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return Binding.DoNothing;
    }
}
