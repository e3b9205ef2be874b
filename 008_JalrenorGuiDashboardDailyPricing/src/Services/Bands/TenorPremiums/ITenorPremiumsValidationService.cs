/*
 * Disposable contract that is given a tenor premiums band header, then subscribes to, or
 * unsubscribes from, a change-set stream of daily price rows.
 */
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ITenorPremiumsValidationService: IDisposable
{
    void AttachBandInfo(TenorPremiumsBandHeader band);

    void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices);

    void UnsubscribeUpdates();
}
