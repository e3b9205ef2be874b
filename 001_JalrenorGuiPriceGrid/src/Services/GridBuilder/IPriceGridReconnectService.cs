/*
 * Reconnects a price grid using the live and manual price stream subscription services, the user
 * markets, the live and manual band infos and the curve-to-cells lookup.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridReconnectService : IDisposable
{
    /// <summary>
    /// Results are reported only through the returned IObservable of Unit. Because the interface
    /// extends IDisposable, whoever creates an implementation owns its disposal.
    /// </summary>
    IObservable<Unit> ReconnectPriceGrid(
        ILivePriceStreamSubscriptionService livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService manualPriceStreamSubscriptionService,
        IList<UserMarket> userMarkets,
        IList<LivePriceHeaderBandInfo> livePriceBands,
        IList<ManualPriceHeaderBandInfo> manualPriceBands,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup);
}
