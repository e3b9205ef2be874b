namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

using System;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IManualOverrideViewModelController" />.
/// </summary>
public interface IManualOverrideViewModelController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ManualOverrideViewModel ViewModel { get; }
}
