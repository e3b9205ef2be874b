/*
 * Exposes another string-keyed dictionary of manual curve property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface IDraftCurveChangeComparers
{
    Dictionary<string, IPropertyComparer> Comparers { get; }
}
