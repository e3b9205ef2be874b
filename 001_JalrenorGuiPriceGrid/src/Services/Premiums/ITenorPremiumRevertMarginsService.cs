/*
 * Reverts a tenor premium view model to server values, and has a separate
 * RevertToServerValuesWithNull variant.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface ITenorPremiumRevertMarginsService
{
    void RevertToServerValuesWithNull(TenorPremiumViewModel tenorPremium);

    void RevertToServerValues(TenorPremiumViewModel tenorPremium);
}
