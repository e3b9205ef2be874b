namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceHeaderBandInfoController" />.
/// </summary>
public interface ILivePriceHeaderBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    LivePriceHeaderBandInfo ViewModel { get; }
}
