/*
 * Updates tenor margins on daily price rows from a publisher tenor premium, with a flag for
 * publisher mode.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;

public interface ITenorMarginsUpdateService
{
    void UpdateTenorMargins(IList<DailyPriceRowViewModel> dailyPrices, PublisherTenorPremium publisherTenorPremium, bool isPublisher);
}
