/*
 * Turns a list of column infos into an observable of column info lists about adjusted widths,
 * taking a throttle interval and an Rx scheduler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceColumnAdjustedWidthMonitor
{
    IObservable<IList<ColumnInfo>> ObserveColumnsAdjustedWidth(
        IList<ColumnInfo> columnInfos,
        TimeSpan throttleInterval,
        IScheduler scheduler);
}
