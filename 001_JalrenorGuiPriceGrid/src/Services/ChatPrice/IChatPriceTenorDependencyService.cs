namespace Jalrenor.Gui.PriceGrid.Services.ChatPrice;

using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IChatPriceTenorDependencyService" />.
/// </summary>
public interface IChatPriceTenorDependencyService
{
    /// <summary>
    /// The UpdateDependencies.
    /// </summary>
    /// <param name="priceCells">The priceCells<see cref="List{PriceCellViewModel}"/>.</param>
    /// <param name="priceCell">The priceCell<see cref="PriceCellViewModel"/>.</param>
    void UpdateDependencies(List<PriceCellViewModel> priceCells, PriceCellViewModel priceCell);
}
