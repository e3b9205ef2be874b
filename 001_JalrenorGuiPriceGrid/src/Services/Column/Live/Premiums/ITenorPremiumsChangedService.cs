namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ITenorPremiumsChangedService" />.
/// </summary>
public interface ITenorPremiumsChangedService : IDisposable
{
    /// <summary>
    /// Gets a value indicating whether IsSubscribed.
    /// </summary>
    bool IsSubscribed { get; }

    /// <summary>
    /// The MonitorTenorPremiumChanges.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="PremiumsBandInfo"/>.</param>
    void MonitorTenorPremiumChanges(PremiumsBandInfo bandInfo);

    /// <summary>
    /// The UnsubscribeChanges.
    /// </summary>
    void UnsubscribeChanges();
}
