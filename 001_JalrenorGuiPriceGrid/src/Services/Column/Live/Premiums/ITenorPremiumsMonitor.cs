namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ITenorPremiumsMonitor" />.
/// </summary>
public interface ITenorPremiumsMonitor : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="PremiumsBandInfo"/>.</param>
    void AttachBandInfo(PremiumsBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    void SubscribeUpdates();

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
