/*
 * Exposes a string-keyed dictionary of manual curve property comparers.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface IManualPriceCurveComparers
{
    Dictionary<string, IPropertyComparer> Comparers { get; }
}
