/*
 * Binds a price grid's band headers, rows and summary in timed stages on the dispatcher scheduler.
 * BindAll returns a cold observable. On subscription it waits one second, binds headers and rows,
 * waits two more seconds, builds the summary items, then emits one Unit and completes. Headers and
 * rows are initialized on the first binding and refreshed on later ones, depending on whether the
 * grid already holds them. Errors from either stage are passed to the subscriber's OnError.
 */
using Jalrenor.Gui.PriceGrid.ViewModels;
using System.Reactive.Linq;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="IPriceGridBindingsService" />
internal class PriceGridBindingsService : IPriceGridBindingsService {
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    public PriceGridBindingsService(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory) {
        _log = loggerFactory.Create(GetType().Name);
        _schedulerProvider = schedulerProvider;
    }

    [Inject] public IGridSummaryBuilder GridSummaryBuilder { get; set; } = null!;
    [Inject] public ITenorPriceRowDataSourceService DataSourceService { get; set; } = null!;
    [Inject] public IPerformanceLogger PerformanceLogger { get; set; } = null!;

    public IObservable<Unit> BindAll(PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        IBandHeaderInfoDataSource bandHeaderInfoDataSource,
        IList<IBandHeaderInfo> bandHeaderInfos,
        List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes,
        IList<ColumnInfo> columnInfos) {

        // Nothing runs until subscription, and each subscriber starts its own timed binding
        // sequence.
        return Observable.Create<Unit>(obs => {

            PerformanceLogger.Log(_log, GetType().Name, "Bindings scheduled for 1s");
            IObservable<Unit> bands = BindHeadersAndRowsObservable(priceGrid, dataSource, bandHeaderInfoDataSource, bandHeaderInfos, tenorPriceRowEnvelopes);

            // Switch subscribes to the header-and-row binding only when the first timer fires.
            // That work therefore runs on the dispatcher about one second after subscribing, and
            // the summary follows about three seconds after subscribing.
            IDisposable bindingObservable = Timer(1)
                .Select(_ => bands)
                .Switch()
                .SubscribeWithEx(_ => Timer(2)
                    .SubscribeWithEx(_ => {
                        BindSummary(priceGrid, columnInfos);
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }, obs.OnError), obs.OnError);

            // Disposing before the first timer fires cancels every binding stage.
            return () => {
                bindingObservable.Dispose();
            };
        });
    }

    private IObservable<Unit> Timer(int delay) {
        // Because the timer is scheduled on the dispatcher, its callback and any binding it
        // triggers run there. Each firing is logged with its delay.
        return Observable.Timer(TimeSpan.FromSeconds(delay), _schedulerProvider.Dispatcher)
            .Do(_ => PerformanceLogger.Log(_log, GetType().Name, $"Timer [{delay}]"))
            .Select(_ => Unit.Default);
    }

    private IObservable<Unit> BindHeadersAndRowsObservable(PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        IBandHeaderInfoDataSource bandHeaderInfoDataSource,
        IList<IBandHeaderInfo> bandHeaderInfos,
        List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes) {

        return Observable.Create<Unit>(obs => {
            // The binding runs synchronously inside subscribe, so any exception becomes OnError
            // instead of escaping the subscribe call, and an empty disposable is enough.
            try {
                BindHeadersAndRows(priceGrid, dataSource, bandHeaderInfoDataSource, bandHeaderInfos,
                    tenorPriceRowEnvelopes);
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            } catch (Exception e) {
                obs.OnError(e);
            }

            return Disposable.Empty;
        });
    }

    private void BindHeadersAndRows(PriceGridViewModel priceGrid,
        ITenorPriceRowDataSource dataSource,
        IBandHeaderInfoDataSource bandHeaderInfoDataSource,
        IList<IBandHeaderInfo> bandHeaderInfos,
        List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes) {

        // A null header collection marks the first binding, so the data source is initialized and
        // assigned. Later calls refresh its items in place.
        if (priceGrid.BandHeaderInfos == null) {
            PerformanceLogger.Log(_log, GetType().Name, "Initializing Header Bindings..");
            priceGrid.BandHeaderInfos = bandHeaderInfoDataSource.InitializeDataSource(bandHeaderInfos);
        } else {
            PerformanceLogger.Log(_log, GetType().Name, "Updating Header Bindings..");
            bandHeaderInfoDataSource.RefreshItems(bandHeaderInfos);
        }

        if (priceGrid.TenorPriceRows == null) {
            // For the initial bind only the row view models are taken from the envelopes, and
            // their refresh statuses are not consulted.
            TenorPriceRowViewModel[] tenorPriceRows = tenorPriceRowEnvelopes.Select(e => e.TenorPriceRow).ToArray();
            PerformanceLogger.Log(_log, GetType().Name, "Initializing Row Bindings...");
            priceGrid.TenorPriceRows = dataSource.InitializeDataSource(tenorPriceRows);
        } else {
            // Rows are pushed to the data source only when at least one envelope is not Retain.
            // An all-Retain list leaves the rows as they are.
            if (tenorPriceRowEnvelopes.Exists(env => env.RefreshStatus != RowRefreshStatus.Retain)) {
                PerformanceLogger.Log(_log, GetType().Name, "Updating Data Source with Added/Deleted items");
                DataSourceService.UpdateDataSourceItems(dataSource, tenorPriceRowEnvelopes);
            }
        }
    }

    private void BindSummary(PriceGridViewModel priceGrid, IEnumerable<ColumnInfo> columnInfos) {
        PerformanceLogger.Log(_log, GetType().Name, "Adding Summary Bindings...");

        // Summary items are built only for columns flagged ShowSummary, and the result replaces
        // any earlier summary items.
        IEnumerable<ColumnInfo> columns = columnInfos.Where(ci => ci.ShowSummary);
        priceGrid.SummaryItems = GridSummaryBuilder.GetSummaryItems(columns);

        PerformanceLogger.Log(_log, GetType().Name, "Completed Summary Bindings");
    }
}
