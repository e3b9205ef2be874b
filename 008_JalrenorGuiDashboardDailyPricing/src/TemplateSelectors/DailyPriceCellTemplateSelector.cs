/*
 * Chooses a grid cell template from the daily price row behind the cell: weekly, business day or
 * non-business day.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.TemplateSelectors
{
    [ExcludeFromCodeCoverage]
    public class DailyPriceCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WeeklyCellTemplate { get; set; }
        public DataTemplate BusinessDayCellTemplate { get; set; }
        public DataTemplate NonBusinessDayCellTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not a grid cell holding a DailyPriceRowViewModel falls back to the
            // non-business-day template.
            if (item is not EditGridCellData cellData)
            {
                return NonBusinessDayCellTemplate;
            }

            if (cellData.Value is not DailyPriceRowViewModel dailyPriceRow)
            {
                return NonBusinessDayCellTemplate;
            }

            // Weekly is checked first, so a weekly row gets the weekly template whatever its
            // business-day flag.
            if (dailyPriceRow.IsWeeklyTenor)
            {
                return WeeklyCellTemplate;
            }

            return !dailyPriceRow.IsBusinessDay ? NonBusinessDayCellTemplate : BusinessDayCellTemplate;
        }
    }
}
