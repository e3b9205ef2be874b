namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualPriceAnchorPointsService" />.
/// </summary>
public interface IManualPriceAnchorPointsService : IDisposable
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
