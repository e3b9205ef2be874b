/*
 * Turns one string-keyed object dictionary of draft changes into another.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface IDraftCurveChangesParser
{
    Dictionary<string, object> ParseChanges(Dictionary<string, object> draftChanges);
}
