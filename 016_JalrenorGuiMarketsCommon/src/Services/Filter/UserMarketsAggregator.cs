/*
 * Joins two market lists into a new list, keeping order and duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    internal class UserMarketsAggregator : IUserMarketsAggregator
    {
        public IList<UserMarket> AggregateMarkets(IEnumerable<UserMarket> markets1,
                                                  IEnumerable<UserMarket> markets2)
        {
            var markets = new List<UserMarket>(markets1);
            markets.AddRange(markets2);
            // Each entry is replaced by its Clone result. If Clone returns anything other than a
            // UserMarket, Cast throws.
            return markets.Select(u => u.Clone()).Cast<UserMarket>().ToList();
        }
    }
}
