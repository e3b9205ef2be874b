/*
 * Contract for a disposable service that is subscribed to a read-only list of daily price rows and
 * can be unsubscribed.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

public interface ILinkedPremiumsTextUpdateService : IDisposable
{
    void SubscribeUpdates(IReadOnlyList<DailyPriceRowViewModel> dailyPriceRows);
    
    void UnsubscribeUpdates();
}
