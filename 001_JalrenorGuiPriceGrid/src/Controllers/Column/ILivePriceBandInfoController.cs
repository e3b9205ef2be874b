namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceBandInfoController" />.
/// </summary>
public interface ILivePriceBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    LivePriceBandInfo ViewModel { get; }
}
