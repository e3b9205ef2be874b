/*
 * Applies published tenor premiums to the daily-tenor rows, matching each row to a premium by
 * tenor key. The bid and ask margins are converted to decimal and passed to the injected updater
 * along with the isPublisher flag. Rows without a published premium get zero margins, or null
 * margins when the row is extended. New rows dated no later than the start of the last published
 * tenor lose their IsNewRow flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums
{
    internal class TenorMarginsUpdateService : ITenorMarginsUpdateService
    {
        [Inject]
        public ITenorPremiumViewModelUpdater TenorPremiumViewModelUpdater { get; set; }

        /// <summary>
        /// Updates the bid and ask margins of the tenor rows from the published tenor premiums
        /// </summary>
        public void UpdateTenorMargins(IList<DailyPriceRowViewModel> dailyPrices, PublisherTenorPremium publisherTenorPremium, bool isPublisher)
        {
            // The last entry is treated as the latest tenor; with no entries this is null, and the
            // IsNewRow check below never passes.
            var latestTenorPremiumLastDate = !publisherTenorPremium.TenorPremiums.Any()
                ? null
                : publisherTenorPremium.TenorPremiums[publisherTenorPremium.TenorPremiums.Count - 1].Tenor;

            foreach (var dailyPrice in dailyPrices.Where(row => row.RowTenorType == RowTenorType.DailyTenor))
            {
                // When several premiums share the row's key, the first one wins.
                var tenorPremium = publisherTenorPremium.TenorPremiums
                    .FirstOrDefault(t => t.Tenor.Key == dailyPrice.DailyTenor.Key);

                if (tenorPremium != null)
                {
                    var bidMargin = Convert.ToDecimal(tenorPremium.BidMargin);
                    var askMargin = Convert.ToDecimal(tenorPremium.AskMargin);

                    TenorPremiumViewModelUpdater.UpdateTenorPremium(dailyPrice.TenorPremium, bidMargin, askMargin, isPublisher);
                }
                else
                {
                    // optional tenors
                    decimal? zeroMargin = !dailyPrice.IsExtended ? 0.00M : null;

                    TenorPremiumViewModelUpdater.UpdateTenorPremium(dailyPrice.TenorPremium, zeroMargin, zeroMargin, isPublisher);
                }


                // if price cannot be shown automatically on first business day afterwards the last tenor premium updated
                if (dailyPrice.IsNewRow && latestTenorPremiumLastDate != null && dailyPrice.DailyTenor.Date <= latestTenorPremiumLastDate.StartDate().Date)
                {
                    // Example: the last published tenor starts on the 10th, so a new row dated the
                    // 8th or the 10th stops being new, while one dated the 12th stays new.
                    dailyPrice.IsNewRow = false;
                }
            }
        }
    }
}
