/*
 * Supplies the user market lists that the filter controller subscribes to. It is initialized with
 * a page number, a data source, a manual filter change service and a price band removal service.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserMarketsWithSettingsService : IDisposable
{
    IObservable<IList<UserMarket>> UserMarkets { get; }

    void Initialize(
        int pageNumber,
        ICurveGroupRegionsDataSource dataSource,
        IManualFilterChangedService manualFilterChangedService, 
        IRemovePriceBandService removePriceBandService);
}
