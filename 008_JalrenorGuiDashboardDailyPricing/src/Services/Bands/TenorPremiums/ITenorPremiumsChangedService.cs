/*
 * Disposable contract that takes a tenor premiums band header and subscribes to, or unsubscribes
 * from, a DynamicData change-set stream of daily price rows.
 */
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ITenorPremiumsChangedService: IDisposable
{
    void AttachBandInfo(TenorPremiumsBandHeader band);

    void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices);

    void UnsubscribeUpdates();
}
