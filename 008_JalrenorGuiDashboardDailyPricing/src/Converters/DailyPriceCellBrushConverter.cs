/*
 * Picks the background brush for a daily price cell from four bound flags, in this order:
 * editable, changed, tradeable, selected. The seven brushes are settable properties read on each
 * conversion, so any brush left unset yields null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Converters
{
    [ExcludeFromCodeCoverage]
    public class DailyPriceCellBrushConverter : IMultiValueConverter
    {
        public SolidColorBrush ReadOnlyBrush { get; set; }
        public SolidColorBrush ChangedBrush { get; set; }
        public SolidColorBrush ChangedNonTradeableBrush { get; set; }
        public SolidColorBrush ChangedSelectedBrush { get; set; }
        public SolidColorBrush UnChangedBrush { get; set; }
        public SolidColorBrush UnChangedNonTradeableBrush { get; set; }
        public SolidColorBrush UnChangedSelectedBrush { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The multi-binding must supply at least four values, in this order: editable,
            // changed, selected and tradeable. If any of them is not a bool, for example while a
            // source is still unresolved, Binding.DoNothing leaves the target's current value in
            // place.
            if (values[0] is bool isEditable)
            {
                
            }
            else
            {
                return Binding.DoNothing;
            }

            if (values[1] is not bool hasChanged)
            {
                return Binding.DoNothing;
            }

            if (values[2] is not bool isSelected)
            {
                return Binding.DoNothing;
            }
            
            if (values[3] is not bool isTradeable)
            {
                return Binding.DoNothing;
            }
            
            // Read-only wins over every other flag: a non-editable cell gets ReadOnlyBrush
            // whatever its changed, selected or tradeable state.
            if(!isEditable)
            {
                return ReadOnlyBrush;
            }            
            
            if(hasChanged)
            {
                // Non-tradeable wins over selection, so a changed, non-tradeable, selected cell
                // still gets ChangedNonTradeableBrush.
                if (!isTradeable)
                {
                    return ChangedNonTradeableBrush;
                }
                
                return isSelected
                    ? ChangedSelectedBrush 
                    : ChangedBrush;
            }

            if (!isTradeable)
            {
                return UnChangedNonTradeableBrush;
            }
            
            return isSelected
                ? UnChangedSelectedBrush
                : UnChangedBrush;
        }

        /// <summary>
        /// Display only: nothing is written back to the binding sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return Array.Empty<object>();
        }
    }
}
