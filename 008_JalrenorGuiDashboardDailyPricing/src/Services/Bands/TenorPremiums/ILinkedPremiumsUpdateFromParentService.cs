/*
 * Declares a contract that applies nullable bid and/or ask margin values to a sequence of daily
 * price rows, with one method for each combination of margins.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ILinkedPremiumsUpdateFromParentService
{
    void UpdateBidAskMarginsFromParent(decimal? bidMargin, decimal? askMargin, IEnumerable<DailyPriceRowViewModel> dailyPriceRows);

    void UpdateBidMarginsFromParent(decimal? bidMargin, IEnumerable<DailyPriceRowViewModel> dailyPriceRows);

    void UpdateAskMarginsFromParent(decimal? askMargin, IEnumerable<DailyPriceRowViewModel> dailyPriceRows);
}
