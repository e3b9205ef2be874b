/*
 * Contract for a disposable service that is attached to a ManualOverridesBand and then subscribed
 * to, or unsubscribed from, daily price row change sets.
 */
using System;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;

public interface IManualOverridesChangedService : IDisposable
{
    void AttachBandInfo(ManualOverridesBand band);

    void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices);

    void UnsubscribeUpdates();
}
