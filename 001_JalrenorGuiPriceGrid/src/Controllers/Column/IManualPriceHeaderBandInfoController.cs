namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualPriceHeaderBandInfoController" />.
/// </summary>
public interface IManualPriceHeaderBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ManualPriceHeaderBandInfo ViewModel { get; }
}
