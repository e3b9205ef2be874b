namespace Jalrenor.Gui.PriceGrid.Services.Command;

using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IColumnCellsSpreadsEnabledService" />.
/// </summary>
internal interface IColumnCellsSpreadsEnabledService
{
    /// <summary>
    /// The UpdateBandLiveColumnsCanSelectSpreads.
    /// </summary>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    void UpdateBandLiveColumnsCanSelectSpreads(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);
}
