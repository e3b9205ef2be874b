/*
 * Takes a list of tenor price row view models and returns a List of them for the extended grid.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridExtensionService
{
    List<TenorPriceRowViewModel> ExtendPriceGrid(IList<TenorPriceRowViewModel> grid);
}
