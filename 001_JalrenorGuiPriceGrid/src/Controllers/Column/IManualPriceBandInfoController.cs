namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IManualPriceBandInfoController" />.
/// </summary>
public interface IManualPriceBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ManualPriceBandInfo ViewModel { get; }
}
