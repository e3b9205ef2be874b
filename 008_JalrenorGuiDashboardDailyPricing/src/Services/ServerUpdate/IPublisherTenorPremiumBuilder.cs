/*
 * Creates a publisher tenor premium from an existing premium and the list of daily price rows.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;

public interface IPublisherTenorPremiumBuilder
{
    PublisherTenorPremium CreatePublisherTenorPremium(PublisherTenorPremium premium, IList<DailyPriceRowViewModel> dailyPrices);
}
