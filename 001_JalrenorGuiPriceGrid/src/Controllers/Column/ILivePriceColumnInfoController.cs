namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ILivePriceColumnInfoController" />.
/// </summary>
public interface ILivePriceColumnInfoController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ColumnInfo ViewModel { get; }
}
