/*
 * Resets a tenor premium's bid and ask margins to their server values. The null variant first
 * wipes both server values, so the revert then leaves both margins null.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums
{
    internal class TenorPremiumRevertMarginsService:ITenorPremiumRevertMarginsService
    {
        public void RevertToServerValuesWithNull(TenorPremiumViewModel tenorPremium)
        {
            // The server values must be cleared before RevertToServerValues runs. That call copies
            // ServerValue into Value, so this order is what makes the displayed margins end up
            // null.
            tenorPremium.BidMargin.Margin.ServerValue = null;
            tenorPremium.AskMargin.Margin.ServerValue = null;
            RevertToServerValues(tenorPremium);
        }

        public void RevertToServerValues(TenorPremiumViewModel tenorPremium)
        {
            tenorPremium.AskMargin.Margin.Value = tenorPremium.AskMargin.Margin.ServerValue;
            tenorPremium.BidMargin.Margin.Value = tenorPremium.BidMargin.Margin.ServerValue;
        }
    }
}
