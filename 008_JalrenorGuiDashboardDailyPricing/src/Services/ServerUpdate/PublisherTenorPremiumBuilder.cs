/*
 * Builds the tenor premium set for a publisher from the daily price rows, keeping the id, price
 * curve and publisher of the given premium and marking the result active.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate
{
    internal class PublisherTenorPremiumBuilder : IPublisherTenorPremiumBuilder
    {
        public PublisherTenorPremium CreatePublisherTenorPremium(PublisherTenorPremium        premium,
                                                                 IList<DailyPriceRowViewModel> dailyPrices)
        {
            // Only business-day rows with both a bid and an ask margin are included, so a row with
            // only one side set is left out entirely; margins are converted from decimal to
            // double.
            var tenorPremiums
                = dailyPrices.Where(price
                                        =>
                    {
                        if (price.IsBusinessDay && price.TenorPremium.BidMargin.Margin.Value != null)
                        {
                            return price.TenorPremium.AskMargin.Margin.Value != null;
                        }

                        return false;
                    })
                   .Select(price => new TenorPremium(price.DailyTenor,
                                                     decimal.ToDouble(price.TenorPremium.BidMargin.Margin
                                                                          .Value.Value),
                                                     decimal.ToDouble(price.TenorPremium.AskMargin.Margin
                                                                          .Value.Value)
                                            ));

            // tenorPremiums is a deferred LINQ query, so the rows are read when the sequence is
            // enumerated, not at this point.
            return new PublisherTenorPremium(premium.Id,
                                             premium.PriceCurveId,
                                             premium.PublisherId,
                                             tenorPremiums,
                                             EntityStatus.Active);
        }
    }
}
