/*
 * Updates the selection for a live price cell, given the grid rows, a tenor identifier and a cell
 * index, and clears the selection on a single cell.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;

public interface ILivePriceCellSelectedService
{
    void UpdateCellSelection(
        PriceCellViewModel priceCell,
        IList<TenorPriceRowViewModel> priceGrid,
        string tenorIdentifier,
        int priceCellIndex);

    void
        ClearCellSelection(PriceCellViewModel priceCell);
}
