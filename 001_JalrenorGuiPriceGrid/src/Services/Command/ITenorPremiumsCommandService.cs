namespace Jalrenor.Gui.PriceGrid.Services.Command;

using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="ITenorPremiumsCommandService" />.
/// </summary>
internal interface ITenorPremiumsCommandService
{
    /// <summary>
    /// The UpdateMarginParent.
    /// </summary>
    /// <param name="priceCells">The priceCells<see cref="IList{PriceCellViewModel}"/>.</param>
    void UpdateMarginParent(IList<PriceCellViewModel> priceCells);

    /// <summary>
    /// The UpdateMarginChildren.
    /// </summary>
    /// <param name="priceCells">The priceCells<see cref="IList{PriceCellViewModel}"/>.</param>
    void UpdateMarginChildren(IList<PriceCellViewModel> priceCells);

    /// <summary>
    /// The UpdateMarginChildrenBelowParent.
    /// </summary>
    /// <param name="priceCells">The priceCells<see cref="IList{PriceCellViewModel}"/>.</param>
    void UpdateMarginChildrenBelowParent(IList<PriceCellViewModel> priceCells);

    /// <summary>
    /// The ClearMarginDependencies.
    /// </summary>
    /// <param name="priceCells">The priceCells<see cref="IList{PriceCellViewModel}"/>.</param>
    void ClearMarginDependencies(IList<PriceCellViewModel> priceCells);
}
