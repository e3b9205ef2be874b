/*
 * Has the same attach, subscribe and unsubscribe shape as the other band services, but subscribes
 * to a plain list of daily price rows rather than a change-set stream.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ITenorPremiumsSpinUpdateService :IDisposable
{
    void AttachBandInfo(TenorPremiumsBandHeader band);

    void SubscribeUpdates(IList<DailyPriceRowViewModel> dailyPriceRows);

    void UnsubscribeUpdates();
}
