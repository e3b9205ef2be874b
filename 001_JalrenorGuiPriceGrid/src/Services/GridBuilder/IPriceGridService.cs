/*
 * Top-level disposable price grid service with three entry points. The refresh and reconnect calls
 * each take a TimeSpan timeout and return observables. ExtendPriceGrid is void and works directly
 * on the grid view model, the live and manual band infos and the row data source.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.GridSummary;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridService : IDisposable
{
    /// <summary>
    /// Takes the same grid, rows and refreshAllPrices flag as the refresh service's method, but no
    /// subscription services, plus a timeout. Its observable carries PriceGridInitializedArgs
    /// rather than PriceGridRefreshArgs.
    /// </summary>
    IObservable<PriceGridInitializedArgs> SchedulePriceGridRefresh(
        IList<UserMarket> userMarkets,
        PriceGridViewModel priceGrid,
        IList<TenorPriceRowViewModel> priceGridRows,
        bool refreshAllPrices,
        TimeSpan timeout
    );

    void ExtendPriceGrid(
        PriceGridViewModel priceGrid,
        IList<LivePriceHeaderBandInfo> livePriceBands,
        IList<ManualPriceHeaderBandInfo> manualPriceBands,
        ITenorPriceRowDataSource dataSource);

    /// <summary>
    /// Takes the same band infos and curve lookup as the reconnect service's method, without the
    /// subscription services, plus a timeout, and yields an IObservable of Unit.
    /// </summary>
    IObservable<Unit> ScheduleReconnectPriceGrid(
        IList<UserMarket> userMarkets,
        IList<LivePriceHeaderBandInfo> livePriceBands,
        IList<ManualPriceHeaderBandInfo> manualPriceBands,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup,
        TimeSpan timeout);
}
