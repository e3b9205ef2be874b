/*
 * Serializable root of the dashboard settings: the list of pages, shared info flags and a version.
 * Clone deep-copies the pages and info and copies the version, keeping any null member null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public sealed class DashboardSettingsCollection : ICloneable
{
    public List<DashboardSettings> DashboardSettings { get; set; } = new();

    public DashboardInfoSettings InfoSettings { get; set; } = new();

    public DashboardVersion Version { get; set; }

    public object Clone()
    {
        var dashboardSettings = DashboardSettings?
            .Select(d => (DashboardSettings)d.Clone())
            .ToList();

        var clone = new DashboardSettingsCollection
        {
            DashboardSettings = dashboardSettings,
            InfoSettings = (DashboardInfoSettings)InfoSettings?.Clone(),
            Version = (DashboardVersion)Version?.Clone()
        };
        return clone;
    }
}
