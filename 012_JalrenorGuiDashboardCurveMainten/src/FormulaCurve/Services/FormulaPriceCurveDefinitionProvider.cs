/*
 * Produces the price curve definitions the current user may read, as a stream that updates when
 * the definitions, the user or the manual curves change. Three derived streams, readable group
 * ids, readable regions and manual curve ids, are each sorted and passed through
 * DistinctUntilChanged with a collection comparer. They are then combined with the definition list
 * to filter it. A definition passes only if its product's group and its region are readable and it
 * is not a manual curve. Results are ordered by name and emitted at most once per second on the
 * given scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    internal class FormulaPriceCurveDefinitionProvider : IFormulaPriceCurveDefinitionProvider
    {
        private readonly ICurveControlService _curveControlService;

        public FormulaPriceCurveDefinitionProvider(ICurveControlService curveControlService)
        {
            _curveControlService = curveControlService;
        }

        public IObservable<IEnumerable<PriceCurveDefinition>> PriceCurveDefinitions(IScheduler scheduler)
        {
            // Null users are skipped; sorting gives each list a stable order before it is compared
            // with the previous one.
            var groupIds = _curveControlService.CurrentUser
                .Where(user => user != null)
                .Select(user => user.CurveGroupPermissions
                    .Where(cg => cg.CanRead)
                    .Select(cg => cg.CurveGroup.Id)
                    .OrderBy(id => id))
                .DistinctUntilChanged(new CollectionEqualityComparer<int>());

            var regions = _curveControlService.CurrentUser
                .Where(user => user != null)
                .Select(user => user.CurveRegionPermissions
                    .Where(r => r.CanRead)
                    .Select(r => r.CurveRegion)
                    .OrderBy(r => r))
                .DistinctUntilChanged(new CollectionEqualityComparer<CurveRegion>());

            // A manual entry counts only when its Id equals its PriceCurveDefinitionId; for
            // example, Id 7 with PriceCurveDefinitionId 7 excludes curve 7, while Id 8 pointing at
            // 7 excludes nothing.
            var manualCurveIds = _curveControlService.ManualCurveDefinitions
                .Where(defs => defs != null)
                .Select(def => def
                    .Where(a => a.Id == a.PriceCurveDefinitionId)
                    .Select(d => d.PriceCurveDefinitionId)
                    .OrderBy(id => id))
                .DistinctUntilChanged(new CollectionEqualityComparer<int>());

            return _curveControlService
                .PriceCurveDefinitions
                .Where(defs => defs != null)
                .CombineLatest(groupIds, regions, manualCurveIds, (curves, ids, rs, manualIds) => curves
                    .Where(curve =>
                            ids.Contains(curve.ProductDefinition.CurveGroup.Id) &&
                            rs.Contains(curve.CurveRegion) &&
                            !manualIds.Contains(curve.Id))
                    .OrderBy(curve => curve.Name))
                .Sample(TimeSpan.FromSeconds(1), scheduler);
        }
    }
}
