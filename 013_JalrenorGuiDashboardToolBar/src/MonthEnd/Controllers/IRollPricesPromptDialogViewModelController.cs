/*
 * Declares a disposable controller that exposes the roll prices prompt dialog's view model.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

public interface IRollPricesPromptDialogViewModelController: IDisposable
{
    RollPricesPromptDialogViewModel ViewModel { get; }
}
