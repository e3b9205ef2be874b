namespace Jalrenor.Gui.PriceGrid.Services.Command;

using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IMarginCommandsEnabledService" />.
/// </summary>
internal interface IMarginCommandsEnabledService
{
    /// <summary>
    /// The UpdateColumnCanSetMarginParent.
    /// </summary>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    void UpdateColumnCanSetMarginParent(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);

    /// <summary>
    /// The UpdateColumnCanSetMarginChildren.
    /// </summary>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    void UpdateColumnCanSetMarginChildren(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);

    /// <summary>
    /// The UpdateColumnCanSetMarginChildrenBelowParent.
    /// </summary>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    void UpdateColumnCanSetMarginChildrenBelowParent(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);

    /// <summary>
    /// The UpdateColumnCanClearMarginDependencies.
    /// </summary>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    void UpdateColumnCanClearMarginDependencies(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);
}
