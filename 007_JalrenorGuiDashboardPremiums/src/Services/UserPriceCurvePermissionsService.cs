/*
 * Works out which price curves the current user may see or edit, using the curve control service.
 * The user stream and the curve-definition stream are merged into a sorted list that is emitted
 * again whenever either one changes. The edit check instead reads one-off snapshots of the curves
 * and the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Premiums.Services
{
    internal sealed class UserPriceCurvePermissionsService : IUserPriceCurvePermissionsService
    {
        private readonly ICurveControlService _curveControlService;

        public UserPriceCurvePermissionsService(ICurveControlService curveControlService)
        {
            _curveControlService = curveControlService;
        }

        public IObservable<List<PriceCurveDefinition>> GetUserPriceCurveDefinitions()
        {
            // Null emissions are dropped, and so are curves that have a MarginParentCurveId, so
            // only curves without a margin parent are offered.
            var priceCurveDefinitions = _curveControlService.PriceCurveDefinitions
                .Where(defs => defs != null)
                .Select(defs => defs.Where(def => !def.MarginParentCurveId.HasValue).ToList());

            // CombineLatest emits nothing until both the user and the definitions have produced a
            // value.
            return _curveControlService.CurrentUser
                .CombineLatest(priceCurveDefinitions, GetPriceCurveDefinitions);
        }

        public bool GetUserCanEditCurve(int curveId)
        {
            // First throws if no curve in the snapshot has this id.
            var curveGroup = _curveControlService.GetPriceCurveDefinitionsSnapshot()
                .First(curve => curve.Id == curveId)
                .ProductDefinition
                .CurveGroup;

            var curveGroupPermision = _curveControlService.CurrentUserSnapshot
                .CurveGroupPermissions
                .FirstOrDefault(cg => cg.CurveGroup.Id == curveGroup.Id);

            // This is true only if a permission exists for the curve's group and that permission
            // has CanUpdate set.
            return curveGroupPermision != null && curveGroupPermision.CanUpdate;
        }

        private static List<PriceCurveDefinition> GetPriceCurveDefinitions(User user, List<PriceCurveDefinition> priceCurveDefinitions)
        {
            // Each group with read or update rights adds its NonTransacting or BidOffer curves.
            // Distinct removes repeats when two permissions name the same group, and the result is
            // sorted by Name.
            var userAccessiblePriceCurveDefinitions = user.CurveGroupPermissions
                .Where(cg => cg.CanRead || cg.CanUpdate)
                .SelectMany(cg => priceCurveDefinitions
                              .Where(def => def.ProductDefinition.PricingTenorGroup.In(PricingTenorGroupType.NonTransacting, PricingTenorGroupType.BidOffer) &&
                                                            def.ProductDefinition.CurveGroup.Id == cg.CurveGroup.Id))
                .Distinct()
                .OrderBy(def => def.Name)
                .ToList();

            return userAccessiblePriceCurveDefinitions;
        }
    }
}
