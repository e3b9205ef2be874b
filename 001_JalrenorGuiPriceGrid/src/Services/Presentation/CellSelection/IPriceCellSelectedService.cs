/*
 * Updates the price cells in the grid rows for a list of grid cell points.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;

public interface IPriceCellSelectedService
{
    void UpdatePriceCells(IList<TenorPriceRowViewModel> priceGrid, IList<GridCellPoint> cellPoints);
}
