namespace Jalrenor.Gui.PriceGrid.Services.ChatPrice;

using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IUserChatTenorSelectionBuilder" />.
/// </summary>
public interface IUserChatTenorSelectionBuilder
{
    /// <summary>
    /// The GetUserChatTenorSelection.
    /// </summary>
    /// <param name="user">The user<see cref="User"/>.</param>
    /// <param name="curveId">The curveId<see cref="int"/>.</param>
    /// <param name="priceCells">The priceCells<see cref="List{PriceCellViewModel}"/>.</param>
    /// <returns>The <see cref="User"/>.</returns>
    User GetUserChatTenorSelection(User user, int curveId, List<PriceCellViewModel> priceCells);
}
