/*
 * Declares one operation that takes a scheduler and a reset flag and returns a Unit observable.
 */
using System.Reactive;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;

public interface IRollPricesUpdateService
{
    IObservable<Unit> UpdateMonthEndRoll(IScheduler scheduler, bool isResetMonthEndRoll);
}
