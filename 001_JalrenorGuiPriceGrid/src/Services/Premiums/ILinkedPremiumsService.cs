/*
 * Applies parent margins to tenor premium view models, either bid and ask together, bid only or
 * ask only. Each margin is a nullable decimal.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface ILinkedPremiumsService
{
    void UpdateMarginsFromParent(decimal? bidMargin, decimal? askMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins);

    void UpdateBidMarginsFromParent(decimal? bidMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins);

    void UpdateAskMarginsFromParent(decimal? askMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins);
}
