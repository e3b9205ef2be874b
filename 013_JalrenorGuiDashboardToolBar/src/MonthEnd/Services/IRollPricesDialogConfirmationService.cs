/*
 * Declares three Unit streams for showing, confirming and cancelling the roll prices dialog, each
 * paired with a parameterless setter, on a disposable service.
 */
using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;

public interface IRollPricesDialogConfirmationService : IDisposable
{
    IObservable<Unit> ShowDialog { get; }
    IObservable<Unit> ConfirmRollPrices { get; }
    IObservable<Unit> CancelRollPrices { get; }

    void SetShowDialog();
    void SetConfirmRollPrices();
    void SetCancelRollPrices();
}
