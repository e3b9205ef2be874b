namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualCurveMonitor" />.
/// </summary>
public interface IManualCurveMonitor : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="ManualPriceHeaderBandInfo"/>.</param>
    void AttachBandInfo(ManualPriceHeaderBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    void SubscribeUpdates();

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
