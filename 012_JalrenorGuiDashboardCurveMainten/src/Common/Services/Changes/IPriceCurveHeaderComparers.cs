/*
 * Exposes a second string-keyed map of price curve property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

public interface IPriceCurveHeaderComparers
{
    Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; }
}
