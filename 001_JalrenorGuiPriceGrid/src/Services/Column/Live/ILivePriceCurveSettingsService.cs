namespace Jalrenor.Gui.PriceGrid.Services.Column.Live;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceCurveSettingsService" />.
/// </summary>
public interface ILivePriceCurveSettingsService : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="LivePriceBandInfo"/>.</param>
    void AttachBandInfo(LivePriceBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    void SubscribeUpdates();

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
