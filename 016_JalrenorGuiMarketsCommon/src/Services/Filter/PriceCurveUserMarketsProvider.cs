/*
 * Picks the price curves a user may see and maps each one to a selectable UserMarket. Active
 * curves need read permission on both the curve group and the region. Pending-new and
 * pending-update drafts are shown to AtlasAdmin users or to the user who actioned them. Curves in
 * any other status are left out.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal class PriceCurveUserMarketsProvider : IPriceCurveUserMarketsProvider
{
    public IList<UserMarket> GetPriceCurveUserMarkets(
        User user,
        IEnumerable<PriceCurveDefinition> priceCurveDefinitions)
    {
        // A curve passes if either rule holds. Active and draft statuses are checked separately,
        // so at most one rule can match.
        var filteredPriceCurves = priceCurveDefinitions
            .Where(item => IsActiveCanRead(item, user) || IsDraftCanRead(item, user))
            .Select(GetPriceCurveUserMarket);

        return filteredPriceCurves.ToList();
    }

    private static bool IsActiveCanRead(PriceCurveDefinition priceCurve, User user)
    {
        if (!priceCurve.Status.Equals(EntityStatus.Active))
            return false;

        // Any single permission entry with CanRead is enough. An empty permission list denies
        // access.
        var hasCurveGroupPermission = user.CurveGroupPermissions.Any(a =>
            a.CurveGroup.Id == priceCurve.ProductDefinition.CurveGroup.Id && a.CanRead);
        var hasRegionPermission = user.CurveRegionPermissions.Any(a =>
            a.CurveRegion == priceCurve.CurveRegion && a.CanRead);

        return hasCurveGroupPermission && hasRegionPermission;
    }

    private static bool IsDraftCanRead(PriceCurveDefinition priceCurve, User user)
    {
        if (!priceCurve.Status.In(EntityStatus.PendingNew, EntityStatus.PendingUpdate))
            return false;

        // Admins see every draft whatever their group or region permissions are.
        if (user.HasPermission(PermissionCategory.AtlasAdmin))
            return true;


        return priceCurve.ActionedByUserId == user.Id;
    }

    private static UserMarket GetPriceCurveUserMarket(PriceCurveDefinition priceCurve)
    {
        var priceCurveDetails = new PriceCurveDetails(PriceCurveType.PriceCurve,
                                                      new LinkedCurve(priceCurve.Id,
                                                                      PriceCurveDefinitionType.PriceCurve),
                                                      priceCurve.ProductDefinition.Precision);
        // Every market built here is marked selectable. The draft flag and pending id come
        // straight from the definition.
        return new UserMarket(priceCurveDetails, priceCurve.Name,
                              priceCurve.ProductDefinition.CurveGroup,
                              priceCurve.CurveRegion)
               {
                   CanSelect = true,
                   IsDraft = priceCurve.Status.IsPending(),
                   PendingCurveId = priceCurve.PendingCurveId
               };
    }
}
