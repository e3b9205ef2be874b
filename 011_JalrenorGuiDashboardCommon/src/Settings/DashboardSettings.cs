/*
 * Serializable settings for one dashboard page: its number, its name, which panels are shown, and
 * its price grid and scratch pad settings.
 */
using System;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class DashboardSettings : ICloneable
{
    public int PageNumber { get; set; }
    public string Name { get; set; }
    public bool ShowPriceGridPanel { get; set; }
    public bool ShowScratchPadPanel { get; set; }
    /// <summary>
    /// New instances start with empty column and worksheet lists rather than null. A setter can
    /// still assign null, and Clone then passes that null on.
    /// </summary>
    public DashboardPriceGridSettings PriceGridSettings { get; set; } = new() { PriceColumnSettings = [] };
    public DashboardScratchPadSettings ScratchPadSettings { get; set; } = new() { WorksheetSettingsList = [] };

    public object Clone()
    {
        var clone = new DashboardSettings
        {
            PageNumber = PageNumber,
            Name = Name,
            ShowPriceGridPanel = ShowPriceGridPanel,
            ShowScratchPadPanel = ShowScratchPadPanel,
            PriceGridSettings = (DashboardPriceGridSettings)PriceGridSettings?.Clone(),
            ScratchPadSettings = (DashboardScratchPadSettings)ScratchPadSettings?.Clone()
        };
        return clone;
    }
}
