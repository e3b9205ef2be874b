/*
 * Contract for a disposable service that is attached to an EfpBand and then subscribed to, or
 * unsubscribed from, change sets of daily price rows.
 */
using System;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp;

public interface IEfpChangedService: IDisposable
{
    void AttachBandInfo(EfpBand band);
    
    void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices);

    void UnsubscribeUpdates();
}
