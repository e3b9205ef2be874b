/*
 * Contract with a single operation that undoes changes across a list of daily price rows.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ITenorPremiumsUndoChangesService
{
    void UndoChanges(IList<DailyPriceRowViewModel> dailyPrices);
}
