/*
 * Combines two bound bools into visibility for WPF multi-bindings: the result is Visible only when
 * the first is false and the second true.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jalrenor.Gui.Fx.Premiums.Converters;

[ExcludeFromCodeCoverage]
public class BooleanToVisibilityMultiConverter: IMultiValueConverter
{
   public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
   {
      // An unset binding source gives Collapsed instead of reaching the bool casts; (false, true)
      // gives Visible, while (true, true) gives Collapsed.
      if (values[0]!= DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
         return !(bool)values[0] && (bool)values[1] ? Visibility.Visible : Visibility.Collapsed;
      else return Visibility.Collapsed;
     
   }

   public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
