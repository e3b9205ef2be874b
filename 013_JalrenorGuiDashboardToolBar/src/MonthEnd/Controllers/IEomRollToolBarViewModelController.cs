/*
 * Contract for a disposable controller exposing an EomRollToolBarViewModel.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    public interface IEomRollToolBarViewModelController: IDisposable
    {
        EomRollToolBarViewModel ViewModel { get; }
    }
}
