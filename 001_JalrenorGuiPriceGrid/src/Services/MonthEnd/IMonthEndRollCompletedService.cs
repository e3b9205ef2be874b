/*
 * Exposes the completion of month-end rolls as an observable of MonthEndRollStatus.
 */
using System;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.PriceGrid.Services.MonthEnd;

public interface IMonthEndRollCompletedService
{
    IObservable<MonthEndRollStatus> Completed { get; }
}
