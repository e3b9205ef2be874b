/*
 * Contract for a disposable controller exposing an AutoRollConfigViewModel.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    public interface IAutoRollConfigViewModelController: IDisposable
    {
        AutoRollConfigViewModel ViewModel { get; }
    }
}
