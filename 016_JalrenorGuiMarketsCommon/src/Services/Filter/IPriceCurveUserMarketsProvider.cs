/*
 * Builds a user's markets from the given price curve definitions.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IPriceCurveUserMarketsProvider
{
    IList<UserMarket> GetPriceCurveUserMarkets(
        User user,
        IEnumerable<PriceCurveDefinition> priceCurveDefinitions);
}
