/*
 * Turns a grid's price cells into one PublisherTenorPremium holding a TenorPremium entry per
 * qualifying cell. A cell qualifies only if it is a monthly row with a MonthlyTenor value, live
 * prices on both bid and ask, and a PublisherTenorPremiumId on its premium model. Each qualifying
 * cell's decimal margins are converted to doubles. The entries are handed to the constructor as a
 * deferred LINQ query, not a materialised list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums
{
    internal class PublisherTenorPremiumBuilder : IPublisherTenorPremiumBuilder
    {
        public PublisherTenorPremium CreatePublisherTenorPremium(int id, int curveId, int publisherId,
            IReadOnlyList<PriceCellViewModel> priceCells)
        {
            var tenorPremiums = priceCells.Where(cell => IsMonthlyTenor(cell.PriceCellInfo()) && HasLivePrice(cell.TenorPremium) && cell.TenorPremium.Model().PublisherTenorPremiumId.HasValue).Select(
                cell => new TenorPremium(cell.PriceCellInfo().MonthlyTenor.Value,
                    Convert.ToDouble(cell.TenorPremium.BidMargin.Margin.Value.GetValueOrDefault()),
                    Convert.ToDouble(cell.TenorPremium.AskMargin.Margin.Value.GetValueOrDefault())));

            return new PublisherTenorPremium(id, curveId, publisherId, tenorPremiums);
        }

        /// <summary>
        /// Annual and quarterly rows return false. A monthly row also returns false when it has no
        /// MonthlyTenor, which is why the selector above can safely read MonthlyTenor.Value.
        /// </summary>
        private static bool IsMonthlyTenor(PriceCellInfo priceCellInfo)
        {
            if (priceCellInfo.TenorType == RowTenorType.Monthly)
            {
                return priceCellInfo.MonthlyTenor.HasValue;
            }

            return false;
        }

        /// <summary>
        /// Both sides must have a live price. A cell with a live bid but no live ask is left out.
        /// </summary>
        private static bool HasLivePrice(TenorPremiumViewModel tenorPremium)
        {
            return tenorPremium.BidMargin.HasLivePrice && tenorPremium.AskMargin.HasLivePrice;
        }
    }
}
