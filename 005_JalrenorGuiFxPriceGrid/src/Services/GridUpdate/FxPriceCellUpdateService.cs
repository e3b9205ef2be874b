/*
 * Copies the newest curve points into the grid's cells. It builds a lookup from tenor value to
 * point, then, for each cell with a matching tenor, stores the filtered bid and ask in the cell's
 * info object. A UI update is posted through the dispatcher only when either price really changed.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System;
using Jalrenor.Gui.Common.Services;
using DevExpress.Xpf.Core.Native;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate
{
    internal class FxPriceCellUpdateService : IFxPriceCellUpdateService
    {
        public void UpdateFxPriceCellsFromCurve(IReadOnlyList<FxPriceCellViewModel> priceCells, IReadOnlyList<FxCurvePoint> fxPrices, IDispatcherExecutionService dispatcher)
        {
            // ToDictionary throws if two points share a tenor value; cells whose tenor is absent
            // from the map keep their current prices.
            var priceMap = fxPrices.ToDictionary(cp => cp.Tenor.GetTenorValue());

            foreach (FxPriceCellViewModel priceCell in priceCells)
            {
                if (priceMap.TryGetValue(priceCell.PriceCellInfo().TenorValue, out FxCurvePoint point))
                {
                    // Values that the IsNumber check rejects become null, so the cell shows no
                    // price instead of an invalid number.
                    double? bid = point.BidValue is { } val && val.IsNumber() ? point.BidValue : (double?)null;
                    double? ask = point.AskValue is { } val2 && val2.IsNumber() ? point.AskValue : (double?)null;

                    // Must run before the info is overwritten below, because the info still holds
                    // the previous prices that are being compared.
                    bool bidChanged = PriceChanged(priceCell.PriceCellInfo().Bid, bid);
                    bool askChanged = PriceChanged(priceCell.PriceCellInfo().Ask, ask);

                    priceCell.PriceCellInfo().Bid = bid;
                    priceCell.PriceCellInfo().Ask = ask;

                    if (bidChanged || askChanged)
                    {
                        // The closure reads the info when it runs, not when it is scheduled, so
                        // several quick updates display whatever values are latest at that moment.
                        dispatcher.Schedule(() =>
                        {
                            priceCell.Bid = priceCell.PriceCellInfo().Bid;
                            priceCell.Ask = priceCell.PriceCellInfo().Ask;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Compares prices as decimals, and Convert.ToDecimal keeps at most 15 significant digits,
        /// so 0.30000000000000004 and 0.3 both become 0.3 and count as unchanged; null against a
        /// number is a change, null against null is not.
        /// </summary>
        private static bool PriceChanged(double? price1, double? price2)
        {
            decimal? price1Dec = price1 == null ? null : Convert.ToDecimal(price1);
            decimal? price2Dec = price2 == null ? null : Convert.ToDecimal(price2);

            return price1Dec != price2Dec;
        }
    }
}
