/*
 * Observes changes to the calculations on column infos and emits lists of them, taking a buffer
 * interval and an Rx scheduler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

public interface IGridSummaryCalculationsChangedMonitor
{
    IObservable<IList<ColumnInfo>> ObserveColumnCalculations(IList<ColumnInfo> columnInfos, TimeSpan bufferInterval,
        IScheduler scheduler);
}
