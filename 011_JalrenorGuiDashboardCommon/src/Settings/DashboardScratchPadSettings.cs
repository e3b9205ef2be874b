/*
 * Serializable list of worksheet settings for the scratch pad. Clone clones every worksheet into a
 * new list, and a null list stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class DashboardScratchPadSettings : ICloneable
{
    public List<WorksheetSettings> WorksheetSettingsList { get; set; }

    public object Clone()
    {
        var worksheetSettingsList = WorksheetSettingsList?
            .Select(ws => (WorksheetSettings)ws.Clone())
            .ToList();

        var clone = new DashboardScratchPadSettings
        {
            WorksheetSettingsList = worksheetSettingsList
        };

        return clone;
    }
}
