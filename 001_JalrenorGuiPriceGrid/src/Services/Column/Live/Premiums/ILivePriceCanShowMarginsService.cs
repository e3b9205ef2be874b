namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceCanShowMarginsService" />.
/// </summary>
public interface ILivePriceCanShowMarginsService : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="LivePriceHeaderBandInfo"/>.</param>
    void AttachBandInfo(LivePriceHeaderBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    void SubscribeUpdates();

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
