/*
 * Adds to the generic cell grouping an overload that finds the parent itself.
 */
using Jalrenor.Gui.Common.PriceGrid.Services.Commands;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

internal sealed class TenorPremiumCellGroupingService : CellGroupingService<TenorPremiumViewModel>, ITenorPremiumCellGroupingService
{
    public void UpdateChildrenBelowParent(List<TenorPremiumViewModel> premiums)
    {
        // Takes the first premium marked as parent. If none is marked, nothing changes, borders
        // included.
        var parent = premiums.Find(premium => premium.IsParent);
        if (parent != null)
        {
            UpdateChildrenBelowParent(parent, premiums);
        }
    }
}
