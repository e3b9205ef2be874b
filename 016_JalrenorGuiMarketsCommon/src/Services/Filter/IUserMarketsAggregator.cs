/*
 * Combines two sequences of user markets into one list.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserMarketsAggregator
{
    IList<UserMarket> AggregateMarkets(
        IEnumerable<UserMarket> markets1,
        IEnumerable<UserMarket> markets2);
}
