/*
 * Computes a column's average price from the server mid prices of its live price cells that are
 * marked IsSelectedAverage. The column gets null when no such price exists.
 */
using System.Collections.Generic;
using System.Linq;

using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary
{
    internal class AveragePriceCalculator : IAveragePriceCalculator
    {
        public void Calculate(ColumnInfo columnInfo)
        {
            var prices = columnInfo.Details().PriceCells()
                .Where(pc => pc.LivePrice is not null)
                .Select(pc => pc.LivePrice!)
                .ToList();

            columnInfo.AveragePrice = Calculate(prices);
        }

        private static decimal? Calculate(IEnumerable<LivePriceViewModel> viewModels)
        {
            decimal[] prices = viewModels
                .Where(p => p.IsSelectedAverage)
                .Select(p => p.Model().MidPriceServer)
                .Where(mid => mid is not null)
                .Select(mid => mid!.Value)
                .ToArray();

            // The empty case is checked first because Average throws on an empty array. For
            // example, selected mids of 10.5 and 11.5 give 11.0.
            return prices.Length is 0 ? null : prices.Average(p => p);
        }
    }
}
