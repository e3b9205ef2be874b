/*
 * Contract for a disposable service that is subscribed to, or unsubscribed from, change sets of
 * daily price rows.
 */
using System;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp;

public interface IEfpParentValueChangedService : IDisposable
{
    void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices);

    void UnsubscribeUpdates();
}
