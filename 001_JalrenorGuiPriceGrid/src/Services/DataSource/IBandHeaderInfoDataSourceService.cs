/*
 * Declares a disposable service that holds a band header data source and has three queries, which
 * return its live, manual and combined price band header infos as sequences.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using DynamicData;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource;

public interface IBandHeaderInfoDataSourceService : IDisposable
{
    IBandHeaderInfoDataSource DataSource { get; }

    IEnumerable<LivePriceHeaderBandInfo> LivePriceHeaderBandInfos();
    IEnumerable<ManualPriceHeaderBandInfo> ManualPriceHeaderBandInfos();
    IEnumerable<IPriceBandHeaderInfo> PriceBandHeadersInfos();
}
