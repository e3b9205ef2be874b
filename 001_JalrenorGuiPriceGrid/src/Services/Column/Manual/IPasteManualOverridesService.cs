namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IPasteManualOverridesService" />.
/// </summary>
public interface IPasteManualOverridesService
{
    /// <summary>
    /// The PastePriceCells.
    /// </summary>
    /// <param name="priceCellViewModel">The priceCellViewModel<see cref="PriceCellViewModel"/>.</param>
    /// <param name="priceCells">The priceCells<see cref="List{PriceCellViewModel}"/>.</param>
    void PastePriceCells(PriceCellViewModel priceCellViewModel, List<PriceCellViewModel> priceCells);
}
