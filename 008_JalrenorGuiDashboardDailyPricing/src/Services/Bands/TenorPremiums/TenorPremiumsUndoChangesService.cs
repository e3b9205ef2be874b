/*
 * Reverts every row's tenor premium bid and ask margins to their server values and clears all of
 * their change flags.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal class TenorPremiumsUndoChangesService : ITenorPremiumsUndoChangesService
{
    public void UndoChanges(IList<DailyPriceRowViewModel> dailyPrices)
    {
        var dailyPriceTenorPremiums = dailyPrices.Select(row => row.TenorPremium).ToList();
        dailyPriceTenorPremiums.ForEach(tenorPremium =>
        {
            // In the chained assignment, Value first takes ServerValue and EditValue then takes
            // the same value, so the shown and edited margins match.
            tenorPremium.BidMargin.Margin.EditValue = tenorPremium.BidMargin.Margin.Value = tenorPremium.BidMargin.Margin.ServerValue;
            tenorPremium.AskMargin.Margin.EditValue = tenorPremium.AskMargin.Margin.Value = tenorPremium.AskMargin.Margin.ServerValue;
            tenorPremium.BidMargin.HasChanged = false;
            tenorPremium.AskMargin.HasChanged = false;
            tenorPremium.MarginChanged = false;
        });
    }
}
