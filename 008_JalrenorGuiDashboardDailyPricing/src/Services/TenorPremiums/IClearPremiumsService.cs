/*
 * Clears premiums, given the full list of daily price rows and a selected row.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;

public interface IClearPremiumsService
{
    void ClearPremiums(List<DailyPriceRowViewModel> dailyPriceRows, DailyPriceRowViewModel selectedRow);
}
