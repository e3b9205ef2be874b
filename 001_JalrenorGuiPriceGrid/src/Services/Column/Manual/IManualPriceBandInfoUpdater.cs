namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualPriceBandInfoUpdater" />.
/// </summary>
public interface IManualPriceBandInfoUpdater : IDisposable
{
    /// <summary>
    /// The AttachBandInfo.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="ManualPriceBandInfo"/>.</param>
    void AttachBandInfo(ManualPriceBandInfo bandInfo);

    /// <summary>
    /// The SubscribeUpdates.
    /// </summary>
    /// <param name="updates">The updates<see cref="IObservable{IList{ManualOverrideViewModel}}"/>.</param>
    /// <param name="overrides">The overrides<see cref="IList{ManualOverrideViewModel}"/>.</param>
    void SubscribeUpdates(IObservable<IList<ManualOverrideViewModel>> updates, IList<ManualOverrideViewModel> overrides);

    /// <summary>
    /// The UnsubscribeUpdates.
    /// </summary>
    void UnsubscribeUpdates();
}
