namespace Jalrenor.Gui.PriceGrid.Services.Column.Live;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceCurrentUserIsPublisherService" />.
/// </summary>
public interface ILivePriceCurrentUserIsPublisherService : IDisposable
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
