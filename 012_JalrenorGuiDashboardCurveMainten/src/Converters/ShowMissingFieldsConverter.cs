/*
 * Turns a list of unset field names into a flag saying whether the field named by the binding
 * parameter is in that list. It works one way only, because ConvertBack leaves the source
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Converters;

[ExcludeFromCodeCoverage]
public class ShowMissingFieldsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // If the value is not a string list or the parameter is not a string, Binding.DoNothing is
        // returned, so the target keeps its current value instead of getting false.
        if (value is not IList<string> unsetFields)
            return Binding.DoNothing;

        if (parameter is not string fieldName)
            return Binding.DoNothing;

        return unsetFields.Contains(fieldName);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        Binding.DoNothing;
}
