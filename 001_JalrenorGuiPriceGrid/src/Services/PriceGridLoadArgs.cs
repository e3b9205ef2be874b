/*
 * Get-only carrier handed to a price grid load, holding the reason for the load and the user
 * markets list, whose reference is stored exactly as passed.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.PriceGrid.Services
{
    public class PriceGridLoadArgs
    {
        public PriceGridLoadArgs(IList<UserMarket> userMarkets, PriceGridLoadReason reason)
        {
            Reason = reason;
            UserMarkets = userMarkets;
        }

        public PriceGridLoadReason Reason { get; }
        public IList<UserMarket> UserMarkets { get; }
    }
}
