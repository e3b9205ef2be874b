/*
 * Sets and clears the selected flag on a cell's manual-override value.
 */
namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection
{
    using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

    internal class ManualOverrideCellSelectedService : IManualOverrideCellSelectedService
    {
        public void UpdateCellSelection(PriceCellViewModel priceCell)
        {
            // Only this cell changes. No related rows are marked, unlike live-price selection.
            priceCell.ManualOverride.IsSelected = true;
        }

        public void ClearCellSelection(PriceCellViewModel priceCell)
        {
            priceCell.ManualOverride.IsSelected = false;
        }
    }
}
