/*
 * Declares a disposable controller that exposes the roll prices dialog's view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IRollPricesDialogViewModelController: IDisposable
{
    RollPricesDialogViewModel ViewModel { get; }
}
