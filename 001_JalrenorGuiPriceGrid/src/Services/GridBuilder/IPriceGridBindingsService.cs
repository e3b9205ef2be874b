/*
 * Binds a price grid view model to its tenor row data source, band header data source, band header
 * infos, row envelopes and column infos in one call.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Controls;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridBindingsService
{
    /// <summary>
    /// The result is an IObservable of Unit rather than a value, so a caller sees the binding's
    /// progress or failure only by subscribing.
    /// </summary>
    IObservable<Unit> BindAll(
        PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        IBandHeaderInfoDataSource bandHeaderInfoDataSource,
        IList<IBandHeaderInfo> bandHeaderInfos,
        List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes,
        IList<ColumnInfo> columnInfos);
}
