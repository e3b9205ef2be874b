/*
 * Declares a disposable controller exposing the spread adjustment view model, whose type comes in
 * through a using alias.
 */
using System;
using System.Reactive.Concurrency;
using SpreadAdjustmentViewModel = Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.ViewModels.SpreadAdjustmentViewModel;

namespace Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controllers;

public interface ISpreadAdjustmentViewModelController : IDisposable
{
    SpreadAdjustmentViewModel ViewModel { get; }
}
