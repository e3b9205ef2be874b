/*
 * Resets tenor premium margins on each extended business-day row from the selected row to the end
 * of the list. A margin becomes zero when the row has a manual mid price and null otherwise.
 * IsAutoUpdate is held true during the writes so the margin listeners in
 * CoerceMarginEditValuesService ignore them.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums
{
    internal class ClearPremiumsService : IClearPremiumsService
    {
        public void ClearPremiums(List<DailyPriceRowViewModel> dailyPriceRows, DailyPriceRowViewModel selectedRow)
        {
            if (dailyPriceRows == null || selectedRow == null)
            {
                return;
            }

            // selectedRow must be in the list; with 10 rows and the selected one at index 3, the
            // range covers indexes 3 to 9.
            var selectedRowIndex = dailyPriceRows.IndexOf(selectedRow);
            var rows = dailyPriceRows.GetRange(
                selectedRowIndex,
                dailyPriceRows.Count - selectedRowIndex);

            foreach (var dailyPriceRow in rows.Where(row => row.IsBusinessDay && row.IsExtended))
            {
                dailyPriceRow.TenorPremium.IsAutoUpdate = true;

                ClearMargin(dailyPriceRow.ManualPriceCell.MidPrice.HasValue, dailyPriceRow.TenorPremium.BidMargin.Margin);
                ClearMargin(dailyPriceRow.ManualPriceCell.MidPrice.HasValue, dailyPriceRow.TenorPremium.AskMargin.Margin);

                dailyPriceRow.TenorPremium.IsAutoUpdate = false;
            }
        }

        /// <summary>
        /// Value is assigned first, and EditValue then receives the same result.
        /// </summary>
        private static void ClearMargin(bool hasPrice, EditablePrice margin) => margin.EditValue = margin.Value = hasPrice ? 0.00M : null;
    }
}
