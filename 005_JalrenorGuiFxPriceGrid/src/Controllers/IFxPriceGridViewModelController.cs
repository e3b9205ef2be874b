using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System;

namespace Jalrenor.Gui.Fx.PriceGrid.Controllers;

/// <summary>
/// FX Price grid controller that manages refresh of underlying grid whenever new FX forward curve
/// definitions are published
/// </summary>
public interface IFxPriceGridViewModelController: IDisposable
{
    /// <summary>
    /// FX price grid view model
    /// </summary>
    FxPriceGridViewModel ViewModel { get; }
}
