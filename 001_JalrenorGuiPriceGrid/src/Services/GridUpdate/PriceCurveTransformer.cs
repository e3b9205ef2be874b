/*
 * Writes one price curve into a grid's price cells. Annual, quarterly and monthly prices are each
 * turned into a lookup keyed by tenor value and matched against cells of that tenor type. A
 * matched cell gets a rounded mid price, a price direction and a rounded change-on-close. An
 * unmatched cell has its server price cleared. The curve's stale validity is set on every annual,
 * quarterly and monthly cell.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

using System.Globalization;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal class PriceCurveTransformer : IPriceCurveTransformer
    {
        public void UpdatePriceCellsFromPriceCurve(IReadOnlyList<PriceCellViewModel> priceCells, PriceCurve priceCurve)
        {
            bool stale = priceCurve.Validity == ValidityIndicator.Stale;

            UpdatePricesByTenorType(priceCells, priceCurve.AnnualPrices, RowTenorType.Annual, stale);
            UpdatePricesByTenorType(priceCells, priceCurve.QuarterlyPrices, RowTenorType.Quarterly, stale);
            UpdatePricesByTenorType(priceCells, priceCurve.MonthlyPrices, RowTenorType.Monthly, stale);
        }

        private static void UpdatePricesByTenorType<T>(
            IEnumerable<PriceCellViewModel> priceCells,
            TenorPrices<T>? tenorPrices,
            RowTenorType rowTenorType,
            bool stale)
            where T : ITenor
        {
            // A null price group yields an empty lookup, so every cell of that tenor type is
            // treated as unmatched and cleared.
            var tenorPriceLookup = GetTenorPriceLookup(tenorPrices);

            UpdatePriceCells(priceCells.Where(pc => pc.PriceCellInfo().TenorType == rowTenorType), tenorPriceLookup, stale);
        }

        private static Dictionary<int, MidPriceWithChangeOnClose> GetTenorPriceLookup<T>(TenorPrices<T>? tenorPrices)
            where T : ITenor
        {
            Dictionary<int, MidPriceWithChangeOnClose> ts = [];
            if (tenorPrices is null)
            {
                return ts;
            }
            // Tenors, MidPrices and these change values are read by the same index, so MidPrices
            // and the change list must be at least as long as Tenors.
            List<double?> changeOnDay = tenorPrices.ChangeOnDayPrices();
            // When Tenors is null, the lifted comparison is false and the loop does not run, which
            // leaves the lookup empty.
            for (int i = 0; i < tenorPrices.Tenors?.Count; i++)
            {
                ITenor tenor = tenorPrices.Tenors[i];
                double? midPrice = tenorPrices.MidPrices[i];
                double? changeOnClose = changeOnDay[i];
                // Add throws if two tenors share a tenor value.
                ts.Add(tenor.GetTenorValue(), new MidPriceWithChangeOnClose(midPrice, changeOnClose));
            }
            return ts;
        }

        private static void UpdatePriceCells(IEnumerable<PriceCellViewModel> priceCells, IReadOnlyDictionary<int, MidPriceWithChangeOnClose> tenorPriceLookup, bool stale)
        {
            foreach (PriceCellViewModel priceCell in priceCells)
            {
                if (!tenorPriceLookup.TryGetValue(priceCell.PriceCellInfo().TenorValue, out MidPriceWithChangeOnClose? midPriceWithChangeOnClose))
                {
                    UpdateUnAllocatedPriceCell(priceCell.LivePrice, stale);
                }
                else
                {
                    UpdateAllocatedPriceCell(priceCell, midPriceWithChangeOnClose.MidPrice, midPriceWithChangeOnClose.ChangeOnClose, stale);
                }
            }
        }

        private static void UpdateAllocatedPriceCell(PriceCellViewModel priceCell, double? midPrice, double? changeOnClose, bool stale)
        {
            // Math.Round rounds half to even by default. For example, a mid of 12.345 at Precision
            // 2 becomes 12.34.
            priceCell.LivePrice.Model().MidPriceServer = midPrice is null
                ? (decimal?)null
                : Math.Round(Convert.ToDecimal(midPrice.Value, CultureInfo.InvariantCulture), priceCell.LivePrice.Precision);
            priceCell.LivePrice.Model().IsStale = stale;
            // Compares the new server price with the price currently shown on the view model, so
            // this line must follow the MidPriceServer assignment. For example, a shown 100.25 and
            // a new 100.50 give Up.
            priceCell.LivePrice.Model().PriceDirection = GetPriceDirection(priceCell.LivePrice.MidPrice.Value, priceCell.LivePrice.Model().MidPriceServer);
            priceCell.ChangeOnClose.Model().PriceChange = changeOnClose is null
                ? (decimal?)null
                : Math.Round(Convert.ToDecimal(changeOnClose.Value, CultureInfo.InvariantCulture), priceCell.ChangeOnClose.Precision);
        }

        /// <summary>
        /// Equal values, or no server price, give None. When only the current price is null, the
        /// lifted comparison is false and the result is Down.
        /// </summary>
        private static Markets.Common.Common.PriceDirection GetPriceDirection(decimal? midPrice, decimal? midPriceServer)
        {
            if (midPriceServer is null || midPrice == midPriceServer)
            {
                return Markets.Common.Common.PriceDirection.None;
            }
            return midPriceServer > midPrice ? Markets.Common.Common.PriceDirection.Up : Markets.Common.Common.PriceDirection.Down;
        }

        /// <summary>
        /// Only the server price and the stale flag change. Price direction and change-on-close
        /// keep their last values.
        /// </summary>
        private static void UpdateUnAllocatedPriceCell(LivePriceViewModel livePrice, bool isStale)
        {
            livePrice.Model().MidPriceServer = null;
            livePrice.Model().IsStale = isStale;
        }

        private sealed record MidPriceWithChangeOnClose(double? MidPrice, double? ChangeOnClose);
    }
}
