namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

using System;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// Defines the <see cref="ITenorPremiumViewModelController" />.
/// </summary>
public interface ITenorPremiumViewModelController : IDisposable
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    TenorPremiumViewModel ViewModel { get; }
}
