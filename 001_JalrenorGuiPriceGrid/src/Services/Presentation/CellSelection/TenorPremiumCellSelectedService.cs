/*
 * Marks a margin cell as selected, along with its bid and ask sides, and spreads the selection to
 * monthly rows in the same column. A quarterly cell selects the monthly rows whose ParentTenor is
 * that quarter. An annual cell finds its quarterly rows and then their monthly rows. Monthly cells
 * select only themselves, and clearing affects only the cell passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection
{
    internal class TenorPremiumCellSelectedService : ITenorPremiumCellSelectedService
    {
        public void UpdateCellSelection(PriceCellViewModel priceCell, IList<TenorPriceRowViewModel> priceGrid, string tenorIdentifier, int priceCellIndex)
        {
            SetMarginSelected(priceCell.TenorPremium, true);

            if (priceCell.PriceCellInfo().TenorType == RowTenorType.Annual)
            {
                SetMonthlyPriceCellsByYear(priceGrid, tenorIdentifier, priceCellIndex);
            }
            else if (priceCell.PriceCellInfo().TenorType == RowTenorType.Quarterly)
            {
                SetMonthlyPriceCellsByQuarter(priceGrid, tenorIdentifier, priceCellIndex);
            }
        }

        public void ClearCellSelection(PriceCellViewModel priceCell)
        {
            SetMarginSelected(priceCell.TenorPremium, false);
        }

        private static void SetMonthlyPriceCellsByYear(IList<TenorPriceRowViewModel> priceGrid, string annualTenor,
            int index)
        {
            // The year reaches its months only through quarterly rows. A monthly row whose
            // ParentTenor is the year itself is not selected.
            foreach (var rowViewModel in priceGrid.Where(r => r.ParentTenor == annualTenor && r.RowTenorType == RowTenorType.Quarterly))
            {
                SetMonthlyPriceCellsByQuarter(priceGrid, rowViewModel.Tenor.TenorIdentifier, index);
            }
        }

        private static void SetMonthlyPriceCellsByQuarter(IList<TenorPriceRowViewModel> priceGrid, string quarter,
            int index)
        {
            GetMonthlyPriceCellsByQuarter(priceGrid, quarter, index).ForEach(pc =>
            {
                SetMarginSelected(pc, true);
            });
        }

        private static List<TenorPremiumViewModel> GetMonthlyPriceCellsByQuarter(
            IEnumerable<TenorPriceRowViewModel> priceGrid,
            string quarterlyTenor, int index)
        {
            // The same column position is read from each matching monthly row. For example,
            // selecting column 1 of Q2 marks PriceCells[1] of each month under Q2.
            return priceGrid.Where(r => r.ParentTenor == quarterlyTenor && r.RowTenorType == RowTenorType.Monthly)
                .Select(r => r.PriceCells[index].TenorPremium).ToList();
        }

        private static void SetMarginSelected(TenorPremiumViewModel tenorPremium, bool isSelected)
        {
            // The premium and both of its sides are always set together, so the selection display
            // stays consistent for bid and ask.
            tenorPremium.IsSelected = isSelected;
            tenorPremium.BidMargin.IsSelected = isSelected;
            tenorPremium.AskMargin.IsSelected = isSelected;
        }
    }
}
