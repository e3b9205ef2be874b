/*
 * Observes changes to show-summary on column infos and emits sequences of them, taking a throttle
 * interval and an Rx scheduler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

public interface IPriceColumnsShowSummaryMonitor
{
    IObservable<IEnumerable<ColumnInfo>> ObserveColumnsShowSummary(IList<ColumnInfo> columnInfos, TimeSpan throttleInterval,
        IScheduler scheduler);
}
