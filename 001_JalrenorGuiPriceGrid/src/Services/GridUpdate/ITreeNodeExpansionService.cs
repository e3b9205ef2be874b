/*
 * Returns the keys of the tree nodes to expand, given the tenor price rows and the selected row.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface ITreeNodeExpansionService
{
    IList<string> GetNodeExpansionKeys(
        IList<TenorPriceRowViewModel> tenorPriceRows,
        TenorPriceRowViewModel selectedRow);
}
