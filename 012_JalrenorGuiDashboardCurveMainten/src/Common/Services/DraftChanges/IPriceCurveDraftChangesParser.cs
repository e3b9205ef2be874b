/*
 * Turns one string-keyed object dictionary of draft changes into another.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

public interface IPriceCurveDraftChangesParser
{
    Dictionary<string, object> ParseChanges(Dictionary<string, object> draftChanges);
}
