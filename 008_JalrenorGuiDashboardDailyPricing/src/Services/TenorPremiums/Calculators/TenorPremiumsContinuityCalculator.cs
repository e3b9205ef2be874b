/*
 * Returns false when no daily row has a margin; otherwise returns false if any business day before
 * the latest tenor with a margin lacks its bid or its ask.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators
{
    internal class TenorPremiumsContinuityCalculator : ITenorPremiumsContinuityCalculator
    {
        public bool CheckPremiumsContinuity(IList<DailyPriceRowViewModel> dailyPrices)
        {
            var daily = dailyPrices.Where(row => row.RowTenorType == RowTenorType.DailyTenor)
               .ToList();

            var maxTenorList = daily.Where(dp => dp.TenorPremium.BidMargin.Margin.Value != null
                                              || dp.TenorPremium.AskMargin.Margin.Value != null)
               .Select(dp => dp.DailyTenor)
               .ToList();

            // Example: D3 is the last tenor with a margin and business day D2 has no ask, so the
            // result is false; non-business days and the latest row itself are not checked.
            return maxTenorList.Count != 0 &&
            !daily.Exists(dp => dp.DailyTenor <  maxTenorList.Max() 
                             && dp.IsBusinessDay
                             && (dp.TenorPremium.BidMargin.Margin.Value is null || 
                                 dp.TenorPremium.AskMargin.Margin.Value is null));
        }
    }
}
