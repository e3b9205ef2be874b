/*
 * Copies a parent margin down to the child tenor premiums in a list by writing each child's
 * Margin.Value, either for both bid and ask or for one side only. Entries whose IsChild is false
 * are left unchanged. A null margin is written as it is, so passing null clears the children's
 * margins.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums
{
    internal class LinkedPremiumsService : ILinkedPremiumsService
    {
        public void UpdateMarginsFromParent(decimal? bidMargin, decimal? askMargin,
            IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            // Only entries flagged IsChild are written. The parent row in the list, or any other
            // non-child entry, keeps its own values.
            foreach (var tenorMargin in tenorMargins.Where(cell => cell.IsChild))
            {
                tenorMargin.BidMargin.Margin.Value = bidMargin;
                tenorMargin.AskMargin.Margin.Value = askMargin;
            }
        }

        public void UpdateBidMarginsFromParent(decimal? bidMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            foreach (var margin in tenorMargins.Where(cell => cell.IsChild).Select(cell => cell.BidMargin))
            {
                margin.Margin.Value = bidMargin;
            }
        }

        public void UpdateAskMarginsFromParent(decimal? askMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            foreach (var margin in tenorMargins.Where(cell => cell.IsChild).Select(cell => cell.AskMargin))
            {
                margin.Margin.Value = askMargin;
            }
        }
    }
}
