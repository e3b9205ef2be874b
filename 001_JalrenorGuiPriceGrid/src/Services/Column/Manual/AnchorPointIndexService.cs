/*
 * Produces, for one manual curve, the list of anchor-point tenors and names that its linked
 * flat-price curves point at. It emits only while the current user is the publisher of that
 * curve's settings. Three streams are combined: the flat-price curves spread-linked to the manual
 * curve, a publisher flag, and the manual curve's override points. Each flat curve's one-based
 * anchor index is resolved against the override list. Repeats of an identical list are suppressed,
 * so subscribers see only real changes.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class AnchorPointIndexService : IAnchorPointIndexService
{
    private readonly ICurveControlService _curveControlService;
    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;

    public AnchorPointIndexService(ICurveControlService curveControlService,
                                   IPriceCurveSettingsProvider priceCurveSettingsProvider)
    {
        _curveControlService          = curveControlService;
        _priceCurveSettingsProvider        = priceCurveSettingsProvider;
    }

    /// <summary>
    /// CombineLatest below waits until every input has emitted once, so nothing is returned until
    /// settings, a user, overrides and flat curves have all arrived.
    /// </summary>
    public IObservable<List<AnchorPointDefinition>> GetPriceCurveAnchorPoints(int curveId)
    {
        // Flat curves are matched by comparing their SpreadLinkedCurve to this value with the ==
        // operator.
        var linkedCurve = new LinkedCurve(curveId, PriceCurveDefinitionType.Manual);

        // Only the first non-null user is taken, so later user changes do not re-evaluate the
        // publisher check.
        var user = _curveControlService.CurrentUser
                                       .Where(u => u != null)
                                       .Take(1);

        // Updates whose list lacks this curve id are dropped, so CombineLatest keeps using the
        // last overrides that were found.
        var manualCurveOverrides = _curveControlService.ManualCurveDefinitions
                                                       .Where(curves => curves != null)
                                                       .Select(curves => curves
                                                           .FirstOrDefault(c => c.Id == curveId))
                                                       .Where(curve => curve != null)
                                                       .Select(curve => curve.Overrides);

        var flatPriceCurves = _curveControlService.FlatPriceCurveDefinitions
                                                  .Select(curves => curves.Where(
                                                      fp => fp.SpreadLinkedCurve == linkedCurve));

        // Reduces the settings dictionary to this curve's setting, or drops the update when there
        // is none.
        var privateCurveSetting = _priceCurveSettingsProvider.PriceCurveSettings
                                                             .Select(settings =>
                                                              {
                                                                  if (settings is null)
                                                                      return (KeyValuePair<int, PriceCurveSetting>?)null;

                                                                  // When no key matches, FirstOrDefault yields a
                                                                  // default pair whose Value is null, and the Where
                                                                  // below filters that out.
                                                                  return settings.FirstOrDefault(s => s.Key == curveId);
                                                              })
                                                             .Select(kvp => kvp?.Value)
                                                             .Where(setting => setting != null);

        // Settings published by another user close the gate; if none ever matches, the combined
        // stream below never emits.
        var privateCurves = privateCurveSetting.CombineLatest(user, (s, u) => new { Setting = s, User = u })
                                               .Select(r => r.Setting.PublisherId == r.User.Id);

        return flatPriceCurves.CombineLatest(privateCurves, manualCurveOverrides,
                                             (fp, p, o) => new { IsPublisher = p, FlatPriceCurves = fp, Overrides = o })
                              .Where(r => r.IsPublisher)
                              .Select(r => GetAnchorPointIndices(r.FlatPriceCurves, r.Overrides))
                              .DistinctUntilChanged(new AnchorPointDefinitionListComparer());
    }

    /// <summary>
    /// Output order follows the flat curves. With 12 overrides, an anchor index of 12 maps to
    /// overrides[11]; an index of 13 is skipped.
    /// </summary>
    private static List<AnchorPointDefinition> GetAnchorPointIndices(
        IEnumerable<FlatPriceCurveDefinition<MonthlyTenor>> flatPriceCurves,
        IReadOnlyList<CurvePoint<MonthlyTenor>> overrides)
    {
        var indices = new List<AnchorPointDefinition>();

        foreach (var flatPriceCurve in flatPriceCurves)
        {
            if (overrides.Count < flatPriceCurve.AnchorPoint.OneBasedIndex) continue;

            var idx        = flatPriceCurve.AnchorPoint.OneBasedIndex - 1;

            var definition = new AnchorPointDefinition(overrides[idx].Tenor,
                                                       flatPriceCurve.Name);
            indices.Add(definition);
        }

        return indices;
    }

    /// <summary>
    /// SequenceEqual compares elements in order, so the same definitions in a different order count
    /// as a change.
    /// </summary>
    [ExcludeFromCodeCoverage]
    private sealed class AnchorPointDefinitionListComparer : IEqualityComparer<List<AnchorPointDefinition>>
    {
        public bool Equals(List<AnchorPointDefinition> x, List<AnchorPointDefinition> y)
        {
            if (x is null && y is null) return true;

            return x is not null && y is not null && x.SequenceEqual(y);
        }

        /// <summary>
        /// Folds element hashes in order (hash*31 + element), which matches the ordered comparison
        /// in Equals; null elements contribute 0.
        /// </summary>
        public int GetHashCode(List<AnchorPointDefinition> obj)
        {
            var hash = 757602046;

            foreach (var ap in obj)
                hash = (hash * 31) + (ap is null ? 0 : ap.GetHashCode());

            return hash;
        }
    }
}
