/*
 * Builds a throttled stream of the price curve definitions the current user may see as manual
 * curves. Readable curve group ids, readable regions and manual curve ids are each derived from
 * the curve control service and emitted only when their sorted set changes. These sets are
 * combined with the latest definitions to filter and name-sort the curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    internal class ManualPriceCurveDefinitionProvider : IManualPriceCurveDefinitionProvider
    {
        private readonly ICurveControlService _curveControlService;

        public ManualPriceCurveDefinitionProvider(ICurveControlService curveControlService)
        {
            _curveControlService = curveControlService;
        }

        public IObservable<IEnumerable<PriceCurveDefinition>> PriceCurveDefinitions(IScheduler scheduler)
        {
            // A null user is skipped. Ids are sorted before DistinctUntilChanged, so the comparer
            // sees the same set in the same order.
            var curveGroups = _curveControlService.CurrentUser.Where(u => u != null)
                .Select(u => u.CurveGroupPermissions.Where(cg => cg.CanRead)
                .Select(cg => cg.CurveGroup.Id)
                .Select(curveGroupId => curveGroupId).OrderBy(id => id))
                .DistinctUntilChanged(new CollectionEqualityComparer<int>());

            var regions =
                _curveControlService.CurrentUser.Where(u => u != null)
                    .Select(u => u.CurveRegionPermissions.Where(r => r.CanRead).Select(r => r.CurveRegion).
                        OrderBy(r => r))
                    .DistinctUntilChanged(new CollectionEqualityComparer<CurveRegion>());

            // Only definitions whose Id equals their PriceCurveDefinitionId contribute ids.
            var manualIds = _curveControlService.ManualCurveDefinitions.Where(defs => defs != null)
                .Do(_ => { })
                .Select(def => def.Where(a => a.Id == a.PriceCurveDefinitionId)
                    .Select(d => d.PriceCurveDefinitionId)
                    .OrderBy(id => id)).DistinctUntilChanged(new CollectionEqualityComparer<int>()).Do(_ => { });

            var curves = _curveControlService.PriceCurveDefinitions
                .Do(_ => { })
                .Where(d => d != null);

            // CombineLatest emits nothing until all four streams have produced a value. A curve is
            // kept only if its group, region and id are all in the current sets.
            return manualIds.CombineLatest(curves, curveGroups, regions, (manualIds, priceCurves, groupIds, regions) =>
                            priceCurves.
                            Where(curve => groupIds.Contains(curve.ProductDefinition.CurveGroup.Id) &&
                                regions.Contains(curve.CurveRegion) &&
                                manualIds.Contains(curve.Id))
                            .OrderBy(curve => curve.Name))
                            .Sample(TimeSpan.FromSeconds(1), scheduler);
        }
    }
}
