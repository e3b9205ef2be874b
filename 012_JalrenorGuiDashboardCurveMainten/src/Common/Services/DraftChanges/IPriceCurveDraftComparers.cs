/*
 * Exposes string-keyed price curve property comparers, reusing the comparer type from the Changes
 * namespace.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

public interface IPriceCurveDraftComparers
{
    Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; }
}
