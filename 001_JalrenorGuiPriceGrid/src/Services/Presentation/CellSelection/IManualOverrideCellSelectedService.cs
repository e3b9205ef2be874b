/*
 * Updates or clears the selection on a single manual override price cell.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;

public interface IManualOverrideCellSelectedService
{
    void UpdateCellSelection(PriceCellViewModel priceCell);

    void
        ClearCellSelection(PriceCellViewModel priceCell);
}
