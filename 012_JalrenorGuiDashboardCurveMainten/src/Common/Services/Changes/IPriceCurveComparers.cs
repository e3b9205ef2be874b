/*
 * Exposes a string-keyed dictionary of price curve property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

public interface IPriceCurveComparers
{
    Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; }
}
