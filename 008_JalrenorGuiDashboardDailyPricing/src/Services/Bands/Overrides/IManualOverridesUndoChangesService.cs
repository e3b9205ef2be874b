/*
 * Contract for undoing manual override changes across a given list of daily price rows.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;

public interface IManualOverridesUndoChangesService
{
    void UndoChanges(IList<DailyPriceRowViewModel> dailyPrices);
}
