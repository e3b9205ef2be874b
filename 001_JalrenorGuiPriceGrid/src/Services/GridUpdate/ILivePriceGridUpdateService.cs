/*
 * Disposable service that refreshes the price monitors for live price bands and has a separate
 * call that disposes those monitors.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface ILivePriceGridUpdateService : IDisposable
{
    void RefreshPriceMonitors(IEnumerable<LivePriceBandInfo> priceBands);

    void DisposeMonitors();
}
