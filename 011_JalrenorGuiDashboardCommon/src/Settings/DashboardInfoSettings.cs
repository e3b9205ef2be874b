/*
 * Serializable pair of flags recording whether scratch pad navigation and help have been
 * confirmed; Clone copies both into a new instance.
 */
using System;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class DashboardInfoSettings : ICloneable
{
    public bool ScratchPadNavigationConfirmed { get; set; }
    public bool ScratchPadHelpConfirmed { get; set; }

    public object Clone()
    {
        var clone = new DashboardInfoSettings
        {
            ScratchPadNavigationConfirmed = ScratchPadNavigationConfirmed,
            ScratchPadHelpConfirmed = ScratchPadHelpConfirmed,
        };
        return clone;
    }
}
