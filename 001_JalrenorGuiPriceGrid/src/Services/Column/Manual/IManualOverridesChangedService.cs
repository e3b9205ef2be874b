namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualOverridesChangedService" />.
/// </summary>
public interface IManualOverridesChangedService : IDisposable
{
    /// <summary>
    /// Gets the ManualOverrides.
    /// </summary>
    IObservable<List<ManualOverrideViewModel>> ManualOverrides { get; }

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
