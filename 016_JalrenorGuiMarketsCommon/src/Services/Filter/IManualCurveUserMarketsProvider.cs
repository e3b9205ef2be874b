/*
 * Builds a user's markets for manual curves from the given price curve definitions and the manual
 * curve definitions in the list.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IManualCurveUserMarketsProvider
{
    IList<UserMarket> GetManualCurveUserMarkets(
        User                                     user,
        IEnumerable<PriceCurveDefinition>        priceCurves,
        IList<ManualCurveDefinition<MonthlyTenor>> manualCurves);
}
