namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IPremiumsBandInfoController" />.
/// </summary>
public interface IPremiumsBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    PremiumsBandInfo ViewModel { get; }
}
