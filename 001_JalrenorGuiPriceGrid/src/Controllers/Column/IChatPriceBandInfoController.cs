namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IChatPriceBandInfoController" />.
/// </summary>
public interface IChatPriceBandInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ChatPriceBandInfo ViewModel { get; }
}
