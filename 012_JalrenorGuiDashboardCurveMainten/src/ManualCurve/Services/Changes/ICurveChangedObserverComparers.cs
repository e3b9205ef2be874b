/*
 * Exposes string-keyed manual curve property comparers, using the IPropertyComparer from the
 * ManualCurve.Services namespace.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface ICurveChangedObserverComparers
{
    Dictionary<string, IPropertyComparer> Comparers { get; }
}
