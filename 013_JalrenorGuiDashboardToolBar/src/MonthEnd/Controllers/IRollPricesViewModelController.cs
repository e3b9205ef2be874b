/*
 * Declares a disposable controller that exposes the roll prices view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IRollPricesViewModelController : IDisposable
{
    RollPricesViewModel ViewModel { get; }
}
