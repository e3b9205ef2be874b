using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

public interface ITenorPremiumCellGroupingService
{
    void UpdateParent(List<TenorPremiumViewModel> premiums);

    void UpdateChildren(List<TenorPremiumViewModel> premiums);

    /// <summary>
    /// Every premium after the parent among <paramref name="premiums"/> becomes its child.
    /// </summary>
    void UpdateChildrenBelowParent(List<TenorPremiumViewModel> premiums);

    void ClearDependencies(List<TenorPremiumViewModel> premiums);
}
