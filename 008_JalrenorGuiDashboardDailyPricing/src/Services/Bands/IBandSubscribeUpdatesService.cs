/*
 * Contract for subscribing and unsubscribing manual override and tenor premium updates through
 * their band headers, with a flag for each telling whether it is subscribed. Live price updates
 * are subscribed for a list of headers and have no unsubscribe call.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands;

public interface IBandSubscribeUpdatesService
{
    bool IsSubscribedManualOverrideUpdates { get; }

    bool IsSubscribedTenorPremiumsUpdates { get; }

    void SubscribeManualOverrideUpdates(ManualCurveBandHeader manualCurveBandHeader);

    void SubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader tenorPremiumsBandHeader);

    void UnsubscribeManualOverrideUpdates(ManualCurveBandHeader manualCurveBandHeader);

    void UnsubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader tenorPremiumsBandHeader);

    void SubscribeLivePriceUpdates(IList<LivePriceBandHeader> livePriceBandHeaders);
}
