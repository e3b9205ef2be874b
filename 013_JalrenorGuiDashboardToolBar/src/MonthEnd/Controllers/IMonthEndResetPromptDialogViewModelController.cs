/*
 * Declares a disposable controller that exposes the month-end reset prompt dialog's view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IMonthEndResetPromptDialogViewModelController: IDisposable
{
    MonthEndResetPromptDialogViewModel ViewModel { get; }
}
