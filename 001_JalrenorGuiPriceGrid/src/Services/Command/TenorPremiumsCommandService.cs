/*
 * Applies margin parent and child grouping to the tenor premiums behind a set of selected price
 * cells. Each public method first narrows the cells to those with a server mid price whose premium
 * can apply margins, then hands those premiums to the grouping service. After grouping children,
 * it looks for the premium marked as parent and has the linked-premiums service pass that parent's
 * bid and ask margins on to the list; with no parent it stops after grouping.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.PriceGrid.Services.Premiums;

namespace Jalrenor.Gui.PriceGrid.Services.Command
{
    internal class TenorPremiumsCommandService : ITenorPremiumsCommandService
    {
        [Inject]
        public ITenorPremiumCellGroupingService TenorPremiumCellGroupingService { get; set; }

        [Inject]
        public ILinkedPremiumsService LinkedPremiumsService { get; set; }

        public void UpdateMarginParent(IList<PriceCellViewModel> priceCells)
        {
            List<TenorPremiumViewModel> viewModels = GetTenorPremiums(priceCells);
            TenorPremiumCellGroupingService.UpdateParent(viewModels);
        }

        public void UpdateMarginChildren(IList<PriceCellViewModel> priceCells)
        {
            List<TenorPremiumViewModel> viewModels = GetTenorPremiums(priceCells);
            TenorPremiumCellGroupingService.UpdateChildren(viewModels);

            // Find returns the first premium with IsParent set, or null when none in the filtered
            // list is a parent after grouping.
            TenorPremiumViewModel? parentViewModel = viewModels.Find((tp) => tp.IsParent);

            if (parentViewModel is null)
            {
                return;
            }

            // The parent's bid and ask margin values go out together with the whole list, which
            // also holds the parent itself.
            LinkedPremiumsService.UpdateMarginsFromParent(parentViewModel.BidMargin.Margin.Value, parentViewModel.AskMargin.Margin.Value, viewModels);
        }

        public void UpdateMarginChildrenBelowParent(IList<PriceCellViewModel> priceCells)
        {
            List<TenorPremiumViewModel> viewModels = GetTenorPremiums(priceCells);
            // Differs from UpdateMarginChildren only in which grouping call runs before the parent
            // lookup.
            TenorPremiumCellGroupingService.UpdateChildrenBelowParent(viewModels);

            TenorPremiumViewModel? parentViewModel = viewModels.Find((tp) => tp.IsParent);

            if (parentViewModel is null)
            {
                return;
            }

            LinkedPremiumsService.UpdateMarginsFromParent(parentViewModel.BidMargin.Margin.Value, parentViewModel.AskMargin.Margin.Value, viewModels);
        }


        /// <summary>
        /// Only removes grouping, with no parent lookup or margin propagation.
        /// </summary>
        public void ClearMarginDependencies(IList<PriceCellViewModel> priceCells)
        {
            TenorPremiumCellGroupingService.ClearDependencies(GetTenorPremiums(priceCells));
        }

        /// <summary>
        /// Example: of three cells, one without a server mid price and one whose premium cannot
        /// apply margins, only the third cell's premium is returned. Empty input gives an empty
        /// list, which is still passed to the grouping service.
        /// </summary>
        private static List<TenorPremiumViewModel> GetTenorPremiums(IEnumerable<PriceCellViewModel> priceCells)
        {
            return priceCells
                .Where((cell) => cell.LivePrice.Model().MidPriceServer.HasValue && cell.TenorPremium.Model().CanApplyMargins)
                .Select((cell) => cell.TenorPremium)
                .ToList();
        }
    }
}
