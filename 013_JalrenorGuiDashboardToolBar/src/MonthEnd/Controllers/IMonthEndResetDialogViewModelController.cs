/*
 * Declares a disposable controller that exposes the month-end reset dialog's view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IMonthEndResetDialogViewModelController: IDisposable
{
    MonthEndResetDialogViewModel ViewModel { get; }
}
