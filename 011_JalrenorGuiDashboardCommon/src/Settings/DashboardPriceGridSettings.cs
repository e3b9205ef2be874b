/*
 * Serializable settings for the dashboard price grid: price direction display, header alignment,
 * an optional column width and per-column settings. Clone copies the plain values and clones each
 * column setting into a new list, keeping a null list null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Jalrenor.Gui.Dashboard.Common.Settings;

[Serializable]
public class DashboardPriceGridSettings : ICloneable
{
    public bool ShowPriceDirection { get; set; }
    public HorizontalAlignment HeaderAlignment { get; set; }
    public List<PriceColumnSetting> PriceColumnSettings { get; set; }
    public int? ColumnWidth { get; set; }

    public object Clone()
    {
        var priceColumnSettings = PriceColumnSettings?
            .Select(c => (PriceColumnSetting)c.Clone())
            .ToList();

        var clone = new DashboardPriceGridSettings
        {
            ShowPriceDirection = ShowPriceDirection,
            HeaderAlignment = HeaderAlignment,
            ColumnWidth = ColumnWidth,
            PriceColumnSettings = priceColumnSettings
        };
        return clone;
    }
}
