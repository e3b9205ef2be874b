/*
 * Pairs a list of user markets with the reason the list was updated.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    public class UserMarketsFilterArgs
    {
        public UserMarketsFilterArgs(IList<UserMarket> userMarkets, UserMarketsFilterUpdateReason reason)
        {
            UserMarkets = userMarkets;
            Reason = reason;
        }

        /// <summary>
        /// Each access builds a fresh empty list, so mutating one default never affects another.
        /// </summary>
        public static UserMarketsFilterArgs Default => new(new List<UserMarket>(), UserMarketsFilterUpdateReason.NotSet);
        
        public IList<UserMarket> UserMarkets { get; }
        public UserMarketsFilterUpdateReason Reason { get; }


    }
}
