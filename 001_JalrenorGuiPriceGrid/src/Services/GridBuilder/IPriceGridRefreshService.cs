/*
 * Internal, disposable service that refreshes a price grid from the live and manual subscription
 * services, the user markets, the grid view model and its current rows.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

internal interface IPriceGridRefreshService : IDisposable
{
    /// <summary>
    /// The refreshAllPrices flag is passed straight through to the implementation. The outcome
    /// arrives as an IObservable of PriceGridRefreshArgs, not as a return value.
    /// </summary>
    IObservable<PriceGridRefreshArgs> RefreshPriceGrid(
        ILivePriceStreamSubscriptionService livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService manualPriceStreamSubscriptionService,
        IList<UserMarket> userMarkets,
        PriceGridViewModel priceGrid,
        IList<TenorPriceRowViewModel> priceGridRows,
        bool refreshAllPrices);
}
