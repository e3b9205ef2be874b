/*
 * Reverts each row's manual price cell to the server mid price, clears the model's manual mid
 * price, marks the cell tradeable and clears HasManualChange, the flag the changed service
 * watches.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;

internal class ManualOverridesUndoChangesService : IManualOverridesUndoChangesService
{
    public void UndoChanges(IList<DailyPriceRowViewModel> dailyPrices)
    {
        var manualPrices = dailyPrices.Select(row => row.ManualPriceCell);
        foreach (var manualPrice in manualPrices)
        {
            manualPrice.IsTradeable = true;
            manualPrice.MidPrice = manualPrice.Model().MidPriceServer;
            manualPrice.Model().MidPriceManual = null;
            manualPrice.HasManualChange = false;
        }
    }
}
