/*
 * Two disposable toolbar controller contracts, each exposing its view model: one for the markets
 * toolbar and one for the price grid toolbar.
 */
using System;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers
{
    public interface IMarketsToolBarController: IDisposable
    {
        MarketsToolBarViewModel ViewModel { get; }
    }

    public interface IPriceGridToolBarController: IDisposable
    {
        PriceGridToolBarViewModel ViewModel { get; }
    }
}
