/*
 * Sets the grid's scroll target to the row of a tenor price cell that has margin errors. It first
 * clears ScrollToRow, then finds the last cell whose tenor premium has margin errors and matches
 * that cell's tenor against the grid's tenor rows. When no cell has errors, or no row matches, the
 * target stays null.
 */
using System.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using JetBrains.Annotations;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    [UsedImplicitly]
    internal class ScrollToMarginErrorsService : IScrollToMarginErrorsService
    {
        public void ScrollToMarginErrors(PremiumsBandInfo bandInfo)
        {
            var gridDetails = bandInfo.Details().PriceGrid;

            // This will refresh the Grid as if it has been reloaded.
            // We need this state to enable scrolling later.
            gridDetails.ScrollToRow = null;

            // LastOrDefault takes the final erroring cell in PriceCells order, so with errors on
            // two cells the later one becomes the target.
            var marginError = bandInfo
                              .Details()
                              .PriceCells().LastOrDefault(pc => pc.TenorPremium.HasMarginErrors);

            if (marginError is null)
            {
                return;
            }

            var tenorRows = gridDetails.TenorPriceRows;

            // Static Equals compares the tenors without calling a method on RowTenor, so a null
            // RowTenor simply fails to match.
            var errorRow = tenorRows.FirstOrDefault(r => Equals(r.RowTenor, marginError.PriceCellInfo().Tenor));

            if (errorRow is null)
            {
                return;
            }

            gridDetails.ScrollToRow = errorRow;
        }
    }
}
