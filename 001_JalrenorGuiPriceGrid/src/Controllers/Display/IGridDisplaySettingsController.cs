namespace Jalrenor.Gui.PriceGrid.Controllers.Display;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Display;

/// <summary>
/// The interface IGridDisplaySettingsController.
/// </summary>
public interface IGridDisplaySettingsController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    GridDisplaySettingsViewModel ViewModel { get; }
}
