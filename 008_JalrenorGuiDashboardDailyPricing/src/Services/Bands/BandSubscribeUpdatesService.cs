/*
 * Switches update subscriptions on band header view models and records the manual-override and
 * tenor-premium states in two flags. Each public subscribe or unsubscribe call goes to one of two
 * private SetSubscribeUpdates overloads, chosen by header type, so a header's own switch and its
 * flag change together. Live-price headers are handled apart from these: they are only switched
 * on, in bulk, and no flag records them.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands;

internal class BandSubscribeUpdatesService : IBandSubscribeUpdatesService
{
    public bool IsSubscribedManualOverrideUpdates { get; private set; } = false;

    public bool IsSubscribedTenorPremiumsUpdates { get; private set; } = false;

    public void SubscribeManualOverrideUpdates(ManualCurveBandHeader manualCurveBandHeader)
    {
        SetSubscribeUpdates(manualCurveBandHeader, true);
    }

    public void SubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader tenorPremiumsBandHeader)
    {
        SetSubscribeUpdates(tenorPremiumsBandHeader, true);
    }

    public void UnsubscribeManualOverrideUpdates(ManualCurveBandHeader manualCurveBandHeader)
    {
        SetSubscribeUpdates(manualCurveBandHeader, false);
    }

    public void UnsubscribeTenorPremiumsUpdates(TenorPremiumsBandHeader tenorPremiumsBandHeader)
    {
        SetSubscribeUpdates(tenorPremiumsBandHeader, false);
    }

    /// <summary>
    /// A null list does nothing, and an empty list changes nothing.
    /// </summary>
    public void SubscribeLivePriceUpdates(IList<LivePriceBandHeader>? livePriceBandHeaders)
    {
        if (livePriceBandHeaders is null)
            return;

        foreach (var livePriceBandHeader in livePriceBandHeaders)
        {
            livePriceBandHeader.LivePriceBand.SubscribeLivePriceUpdates = true;
        }
    }

    private void SetSubscribeUpdates(TenorPremiumsBandHeader tenorPremiumsBand, bool subscribeUpdates)
    {
        tenorPremiumsBand.SubscribeUpdates = subscribeUpdates;
        IsSubscribedTenorPremiumsUpdates = subscribeUpdates;
    }

    /// <summary>
    /// A manual curve header passes the setting down to its manual-overrides and EFP bands so all
    /// three match, and the flag reflects whichever header was set last.
    /// </summary>
    private void SetSubscribeUpdates(ManualCurveBandHeader manualCurveBand, bool subscribeUpdates)
    {
        manualCurveBand.SubscribeUpdates = subscribeUpdates;
        manualCurveBand.ManualOverridesBand.SubscribeUpdates = subscribeUpdates;
        manualCurveBand.EfpBand.SubscribeUpdates = subscribeUpdates;
        IsSubscribedManualOverrideUpdates = subscribeUpdates;
    }
}
