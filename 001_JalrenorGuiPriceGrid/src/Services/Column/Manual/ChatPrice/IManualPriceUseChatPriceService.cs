namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualPriceUseChatPriceService" />.
/// </summary>
public interface IManualPriceUseChatPriceService : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="ManualPriceBandInfo"/>.</param>
    void AttachBandInfo(ManualPriceBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    void SubscribeUpdates();

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
