/*
 * Updates the selection for a tenor premium cell, using the same parameters as the live price
 * selection service, and clears the selection on a single cell.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;

public interface ITenorPremiumCellSelectedService
{
    void UpdateCellSelection(
        PriceCellViewModel priceCell,
        IList<TenorPriceRowViewModel> priceGrid,
        string tenorIdentifier,
        int priceCellIndex);

    void
        ClearCellSelection(PriceCellViewModel priceCell);
}
