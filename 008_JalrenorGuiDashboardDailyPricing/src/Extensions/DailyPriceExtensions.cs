/*
 * Helpers that keep a daily price row's business-day flag, and its margin settings, in step with
 * the underlying premium.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Extensions
{
    public static class DailyPriceExtensions
    {
        /// <summary>
        /// Updates both the view model flag and the premium model. Callers should use this method
        /// rather than setting IsBusinessDay alone.
        /// </summary>
        public static void SetIsBusinessDay(this DailyPriceRowViewModel dailyPriceRow, bool isBusinessDay)
        {
            dailyPriceRow.IsBusinessDay = isBusinessDay;
            
            // set non trading days to ignore margins even if they're set in the grid.
            dailyPriceRow.TenorPremium.Model().CanApplyMargins = isBusinessDay;
        }

        /// <summary>
        /// Applies one precision to both the bid and the ask margin, so both sides round alike.
        /// </summary>
        public static void SetMarginPrecision(this DailyPriceRowViewModel dailyPriceRow, int precision)
        {
            dailyPriceRow.TenorPremium.BidMargin.Precision = precision;
            dailyPriceRow.TenorPremium.AskMargin.Precision = precision;
        }
    }
}
