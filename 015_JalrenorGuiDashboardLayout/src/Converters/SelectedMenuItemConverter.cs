using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Jalrenor.Gui.Dashboard.Layout.Converters
{
    /// <summary>
    /// Binds each menu group's list to the one selected menu item. A list whose group does not hold
    /// the selected item clears its own selection; that cleared (null) selection is not written back,
    /// so the item selected in another group stays selected.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectedMenuItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ?? Binding.DoNothing;
        }
    }
}
