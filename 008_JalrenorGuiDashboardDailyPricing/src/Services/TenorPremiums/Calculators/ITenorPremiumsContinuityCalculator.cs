/*
 * Checks a list of daily price rows for premium continuity and returns the result as a boolean.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators;

public interface ITenorPremiumsContinuityCalculator
{
    bool CheckPremiumsContinuity(IList<DailyPriceRowViewModel> dailyPrices);
}
