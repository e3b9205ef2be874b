namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

using System;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IPriceCellViewModelController" />.
/// </summary>
public interface IPriceCellViewModelController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    PriceCellViewModel ViewModel { get; }
}
