/*
 * Declares three Unit streams for showing, confirming and cancelling the reset dialog, each paired
 * with a parameterless setter, on a disposable service.
 */
using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;

public interface IMonthEndResetDialogConfirmationService : IDisposable
{
    IObservable<Unit> ShowDialog { get; }
    IObservable<Unit> ConfirmReset { get; }
    IObservable<Unit> CancelReset { get; }

    void SetShowDialog();
    void SetConfirmReset();
    void SetCancelReset();
}
