/*
 * Declares a disposable service with setters for in-progress, completed and failed roll states and
 * a Unit stream for each state.
 */
using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;

public interface IRollPricesProgressUpdateService : IDisposable
{
    void SetInProgress();

    void SetCompleted();

    void SetFailed();

    IObservable<Unit> InProgress { get; }
    IObservable<Unit> Completed { get; }
    IObservable<Unit> Failed { get; }
}
