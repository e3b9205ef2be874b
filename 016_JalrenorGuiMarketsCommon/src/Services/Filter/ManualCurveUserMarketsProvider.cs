/*
 * Builds the market entries for the manual curves that a user may edit. First it keeps price
 * curves that are not deleted and where the user has update permission on both the curve group and
 * the region. Each kept curve is then paired with its manual curve definition. Drafts are hidden
 * from everyone except the user who actioned them. Each surviving pair becomes a UserMarket
 * through GetManualCurveUserMarket.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal class ManualCurveUserMarketsProvider : IManualCurveUserMarketsProvider
{
    public IList<UserMarket> GetManualCurveUserMarkets(
        User user,
        IEnumerable<PriceCurveDefinition> priceCurves,
        IList<ManualCurveDefinition<MonthlyTenor>> manualCurves)
    { 
        // This query is lazy, so the permission check runs for each curve only as the foreach
        // below enumerates it.
        var updateablePriceCurves = priceCurves
            .Where(pc =>  HasUpdatePermission(pc.ProductDefinition.CurveGroup,
                                                pc.CurveRegion, 
                                                user.CurveGroupPermissions, 
                                                user.CurveRegionPermissions)
                       && !pc.Status.Equals(EntityStatus.Deleted));

        var userMarkets = new List<UserMarket>();
        foreach (var priceCurve in updateablePriceCurves)
        {
            // This is a linear search for each price curve. If several manual curves share the id,
            // only the first is used. A price curve with no manual curve is skipped.
            var manualCurve = manualCurves.FirstOrDefault(manualCurve =>
                manualCurve.PriceCurveDefinitionId == priceCurve.Id);
            if (manualCurve == null)
                continue;

            var isDraft = priceCurve.Status.IsPending();

            // A pending curve is visible only to the user who actioned it. There is no admin
            // override here.
            if (isDraft && priceCurve.ActionedByUserId != user.Id)
                continue;

            var userMarket =
                GetManualCurveUserMarket(manualCurve,
                                         priceCurve.ProductDefinition.CurveGroup,
                                         priceCurve.CurveRegion,
                                         priceCurve.ProductDefinition.Precision,
                                         isDraft, priceCurve.PendingCurveId);
            userMarkets.Add(userMarket);
        }

        return userMarkets;
    }

    /// <summary>
    /// Both checks must pass. For each one, any single matching entry with CanUpdate is enough, so
    /// an empty permission list denies access.
    /// </summary>
    private static bool HasUpdatePermission(
        CurveGroup curveGroup, 
        CurveRegion curveRegion,
        IEnumerable<AuthorisationCurveGroup> authorisationCurveGroups,
        IEnumerable<AuthorisationCurveRegion> authorisationCurveRegions)
    {
        var hasCurveGroupPermission = 
            authorisationCurveGroups.Any(a =>  a.CurveGroup.Id == curveGroup.Id 
                                               && a.CanUpdate);
        var hasRegionPermission = 
            authorisationCurveRegions.Any(a => a.CurveRegion == curveRegion 
                                               && a.CanUpdate);
        return hasCurveGroupPermission && hasRegionPermission;
    }

    private static UserMarket GetManualCurveUserMarket(
        ManualCurveDefinition<MonthlyTenor> manualCurve, 
        CurveGroup curveGroup, 
        CurveRegion curveRegion, 
        int precision,
        bool isDraft,
        int? pendingCurveId)
    {
        // The linked curve points at the manual curve's own Id. The UserMarket still receives the
        // price curve definition id as its last argument.
        var priceCurveDetails = new PriceCurveDetails(
            PriceCurveType.Manual, 
            new LinkedCurve(manualCurve.Id, PriceCurveDefinitionType.Manual),
            precision);
        
        return new UserMarket(
            priceCurveDetails,
            manualCurve.Name,
            curveGroup,
            curveRegion,
            manualCurve.PriceCurveDefinitionId)
        {
            IsDraft = isDraft,
            PendingCurveId = pendingCurveId
        };
    }
}
