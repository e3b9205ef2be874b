/*
 * Declares a disposable controller that exposes the month-end reset view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IMonthEndResetViewModelController : IDisposable
{
    MonthEndResetViewModel ViewModel { get; }
}
