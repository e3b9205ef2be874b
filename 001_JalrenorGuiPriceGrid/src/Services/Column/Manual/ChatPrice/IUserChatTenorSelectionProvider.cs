namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;

/// <summary>
/// Defines the <see cref="IUserChatTenorSelectionProvider" />.
/// </summary>
public interface IUserChatTenorSelectionProvider
{
    /// <summary>
    /// The GetChatTenors.
    /// </summary>
    /// <param name="curveId">The curveId<see cref="int"/>.</param>
    /// <returns>The <see cref="IObservable{List{ITenor}}"/>.</returns>
    IObservable<List<ITenor>> GetChatTenors(int curveId);
}
