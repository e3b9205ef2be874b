/*
 * Serializable settings for one worksheet: its id and its binding lists. Clone copies the id and
 * clones each binding list, which in turn clones its items, so no list is shared with the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class WorksheetSettings : ICloneable
{
    public int WorksheetId { get; set; }
    public List<WorksheetBindingList> WorksheetBindingListCollection { get; set; }

    public object Clone()
    {
        var worksheetBindingListCollection = WorksheetBindingListCollection?
            .Select(w => (WorksheetBindingList)w.Clone())
            .ToList();

        var clone = new WorksheetSettings
        {
            WorksheetId = WorksheetId,
            WorksheetBindingListCollection = worksheetBindingListCollection
        };
        return clone;
    }
}
