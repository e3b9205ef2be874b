/*
 * Marks the live-price cells of a grid as selected and clears them. Selecting an annual or
 * quarterly cell also highlights the monthly cells beneath it in the same column. An annual cell
 * finds its quarterly child rows and handles each quarter in turn. A quarterly cell goes straight
 * to its monthly rows. The cells in each quarter's block then get borders that frame the block.
 */
namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection
{
    using System.Collections.Generic;
    using System.Linq;
    using Jalrenor.Gui.Common.PriceGrid;
    using Jalrenor.Gui.Markets.Common.Common;
    using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

    internal class LivePriceCellSelectedService : ILivePriceCellSelectedService
    {
        public void UpdateCellSelection(PriceCellViewModel priceCell,
            IList<TenorPriceRowViewModel> priceGrid,
            string tenorIdentifier,
            int priceCellIndex)
        {
            // A cell with no live price is left unchanged, and no monthly cells are marked.
            if (priceCell.LivePrice == null)
            {
                return;
            }

            priceCell.LivePrice.IsSelected = true;

            // Only annual and quarterly cells mark other cells. A monthly cell sets just its own
            // flag. Example: selecting column 3 of an annual row marks column 3 of each month in
            // each of its quarters.
            if (priceCell.PriceCellInfo().TenorType == RowTenorType.Annual)
            {
                SetMonthlyPriceCellsByYear(priceGrid, tenorIdentifier, priceCellIndex);
            }

            else if (priceCell.PriceCellInfo().TenorType == RowTenorType.Quarterly)
            {
                SetMonthlyPriceCellsByQuarter(priceGrid, tenorIdentifier, priceCellIndex);
            }
        }

        /// <summary>
        /// Resets only this cell's own flags. It does not touch the monthly cells that
        /// UpdateCellSelection marked through a parent row.
        /// </summary>
        public void ClearCellSelection(PriceCellViewModel priceCell)
        {
            if (priceCell.LivePrice == null)
            {
                return;
            }

            priceCell.LivePrice.IsSelected = false;
            priceCell.LivePrice.SelectedCellBorderType = SelectedCellBorderType.None;
            priceCell.LivePrice.IsSelectedMonthByQuarter = false;
        }

        /// <summary>
        /// Borders are set per quarter, so a year gives up to four separately framed blocks rather
        /// than one block of twelve.
        /// </summary>
        private static void SetMonthlyPriceCellsByYear(IList<TenorPriceRowViewModel> priceGrid, string annualTenor, int index)
        {
            var quarters = priceGrid.Where(r => r.ParentTenor == annualTenor && r.RowTenorType == RowTenorType.Quarterly);

            foreach (var quarter in quarters)
            {
                SetMonthlyPriceCellsByQuarter(priceGrid, quarter.Tenor.TenorIdentifier, index);
            }
        }

        private static void SetMonthlyPriceCellsByQuarter(IList<TenorPriceRowViewModel> priceGrid, string quarter, int index)
        {
            // Marks the months before bordering them, so a block whose count gets no border is
            // still highlighted.
            var priceCells = GetMonthlyPriceCellsByQuarter(priceGrid, quarter, index);
            priceCells.ForEach(cell => cell.IsSelectedMonthByQuarter = true);

            SetPriceCellBorders(priceCells);
        }

        /// <summary>
        /// Takes the same column index from every monthly row whose parent is the quarter, keeping
        /// grid order. The border logic relies on that order.
        /// </summary>
        private static List<LivePriceViewModel> GetMonthlyPriceCellsByQuarter(
            IEnumerable<TenorPriceRowViewModel> priceGrid,
            string quarterlyTenor,
            int index)
        {
            return priceGrid
                .Where(r => r.ParentTenor == quarterlyTenor && r.RowTenorType == RowTenorType.Monthly)
                .Select(r => r.PriceCells[index].LivePrice)
                .ToList();
        }

        /// <summary>
        /// Border depends on the count, in grid order. For a quarter whose months are Jan, Feb and
        /// Mar, the borders are Top, Sides and Bottom. Two cells get Top and Bottom, and one gets
        /// All. Any other count sets no border, but the cells stay highlighted.
        /// </summary>
        private static void SetPriceCellBorders(IReadOnlyList<LivePriceViewModel> priceCells)
        {
            if (priceCells.Count == 1)
            {
                priceCells[0].SelectedCellBorderType = SelectedCellBorderType.All;
            }
            else if (priceCells.Count == 2)
            {
                priceCells[0].SelectedCellBorderType = SelectedCellBorderType.Top;
                priceCells[1].SelectedCellBorderType = SelectedCellBorderType.Bottom;
            }
            else if (priceCells.Count == 3)
            {
                priceCells[0].SelectedCellBorderType = SelectedCellBorderType.Top;
                priceCells[1].SelectedCellBorderType = SelectedCellBorderType.Sides;
                priceCells[2].SelectedCellBorderType = SelectedCellBorderType.Bottom;
            }
        }
    }
}
