/*
 * Builds and updates the settings for a dashboard price grid and, in two methods, for the
 * dashboard itself. The two Get methods take a list of filter items and return a new
 * DashboardPriceGridSettings with one column per item. They carry over each curve's averages,
 * spreads, highlights and width from the existing columns through dictionaries keyed by
 * LinkedCurve, and the second also keeps the existing column order. The Apply methods instead
 * change the passed settings object in place, matching columns by LinkedCurve.
 */
using System.Windows;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings;

public class DashboardPriceGridSettingsFactory : IDashboardPriceGridSettingsFactory
{
  /// <summary>
  /// Returns a new settings object whose columns follow the filter order, one per filter item, so
  /// columns absent from the filter are dropped. VisibleIndex is not set here, so new columns keep
  /// whatever PriceColumnSetting gives by default.
  /// </summary>
  public DashboardPriceGridSettings GetPriceGridSettingsWithFilter(IList<FilterSettingsItem> filter,
    DashboardPriceGridSettings priceGridSettings)
  {
    ArgumentNullException.ThrowIfNull(priceGridSettings);

    // ToDictionary throws an ArgumentException if two existing columns have equal LinkedCurve
    // keys, so the column list must hold each curve once.
    var averages = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Averages);
    var spreads = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Spreads);
    var highlights = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Highlights);
    var columnWidths = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.ColumnWidth);

    // A filter item with no matching existing column gets empty tenor arrays and a null width from
    // the lookup helpers.
    var priceColumnSettings = filter
      .Select(item => new PriceColumnSetting
      {
        Id = item.LinkedCurve.Id,
        DefinitionType = item.LinkedCurve.DefinitionType,
        ColumnWidth = GetColumnWidthById(columnWidths, item.LinkedCurve),
        Averages = GetTenors(averages, item.LinkedCurve),
        Spreads = GetTenors(spreads, item.LinkedCurve),
        Highlights = GetTenors(highlights, item.LinkedCurve)
      }).ToList();

    // Grid-level options are copied unchanged from the input; only the column list is rebuilt.
    return new DashboardPriceGridSettings
    {
      PriceColumnSettings = priceColumnSettings,
      ShowPriceDirection = priceGridSettings.ShowPriceDirection,
      HeaderAlignment = priceGridSettings.HeaderAlignment,
      ColumnWidth = priceGridSettings.ColumnWidth
    };
  }
  /// <summary>
  /// Same result shape as GetPriceGridSettingsWithFilter, but keeps the current column order and
  /// renumbers VisibleIndex. There is no null check here, so a null priceGridSettings fails when
  /// its columns are read.
  /// </summary>
  public DashboardPriceGridSettings GetFilterPriceGridSettingsWithColumnOrder(IList<FilterSettingsItem> filter,
    DashboardPriceGridSettings priceGridSettings)
  {
    var averages = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Averages);
    var spreads = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Spreads);
    var highlights = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.Highlights);
    var columnWidths = priceGridSettings.PriceColumnSettings.ToDictionary(c => c.LinkedCurve, c => c.ColumnWidth);

    var priceColumnSettings = GetColumnSettingsWithAdjustedIndices(filter, priceGridSettings.PriceColumnSettings, averages, spreads, highlights, columnWidths);

    return new DashboardPriceGridSettings
    {
      PriceColumnSettings = priceColumnSettings,
      ShowPriceDirection = priceGridSettings.ShowPriceDirection,
      HeaderAlignment = priceGridSettings.HeaderAlignment,
      ColumnWidth = priceGridSettings.ColumnWidth
    };
  }

  /// <summary>
  /// Orders columns in three steps: existing columns the filter still contains, sorted by their old
  /// VisibleIndex; then each new filter item, placed after its price curve's column or at the end;
  /// then all of them numbered from 1.
  /// </summary>
  static List<PriceColumnSetting> GetColumnSettingsWithAdjustedIndices(IList<FilterSettingsItem> filter, IEnumerable<PriceColumnSetting> columnSettings,
    IReadOnlyDictionary<LinkedCurve, int[]> averages, IReadOnlyDictionary<LinkedCurve, int[]> spreads, IReadOnlyDictionary<LinkedCurve, int[]> highlights,
    IReadOnlyDictionary<LinkedCurve, double?> columnWidths)
  {
    // OrderBy is stable, so existing columns with equal VisibleIndex keep their list order.
    var orderedSettings = columnSettings.Where(cs => filter.Any(i => i.LinkedCurve == cs.LinkedCurve)).OrderBy(cs => cs.VisibleIndex).ToList();
    // ToList fixes the set of missing items before any insert, so each filter item not yet present
    // gets its own new column, duplicates included, in filter order.
    filter.Where(i => orderedSettings.TrueForAll(cs => cs.LinkedCurve != i.LinkedCurve))
      .ToList()
      .ForEach(item =>
      {
        var priceColumnSetting = new PriceColumnSetting
        {
          Id = item.LinkedCurve.Id,
          DefinitionType = item.LinkedCurve.DefinitionType,
          ColumnWidth = GetColumnWidthById(columnWidths, item.LinkedCurve),
          Averages = GetTenors(averages, item.LinkedCurve),
          Spreads = GetTenors(spreads, item.LinkedCurve),
          Highlights = GetTenors(highlights, item.LinkedCurve)
        };
        // An item with a PriceCurveId goes just after the first non-derived column whose Id equals
        // it; with no such column, or no PriceCurveId, it goes to the end.
        if (item.PriceCurveId != null)
        {
          var priceCurveIndex = orderedSettings.FindIndex(s => !s.LinkedCurve.IsDerivedCurve && s.LinkedCurve.Id == item.PriceCurveId);
          if (priceCurveIndex != -1)
          {
            // Example: ordered [A, B, C] and new D whose PriceCurveId is B's Id gives [A, B, D,
            // C]; a later new E for the same price curve also lands right after B, giving [A, B,
            // E, D, C].
            orderedSettings.Insert(priceCurveIndex + 1, priceColumnSetting);
          }
          else
          {
            orderedSettings.Add(priceColumnSetting);
          }
        }
        else
        {
          orderedSettings.Add(priceColumnSetting);
        }
      });

    // Renumbering from 1 replaces the old indices, which may have gaps after dropped columns; [A,
    // B, D, C] becomes 1, 2, 3, 4.
    var visibleIndex = 1;
    foreach (var setting in orderedSettings)
    {
      setting.VisibleIndex = visibleIndex++;
    }

    return orderedSettings;
  }

  public void ApplyColumnWidthsToPriceGridSettings(Dictionary<LinkedCurve, double> columnWidths,
    DashboardPriceGridSettings priceGridSettings)
  {
    // Only columns with an entry in columnWidths change; the others keep their width.
    priceGridSettings.PriceColumnSettings.ForEach(setting =>
    {
      if (columnWidths.TryGetValue(setting.LinkedCurve, out var width))
      {
        setting.ColumnWidth = width;
      }
    });
  }

  public void ApplyColumnIndicesToPriceGridSettings(Dictionary<LinkedCurve, int> columnIndices,
    DashboardPriceGridSettings priceGridSettings)
  {
    // As with widths, only matched columns change; indices are taken as given, with no check for
    // duplicates or gaps.
    priceGridSettings.PriceColumnSettings.ForEach(setting =>
    {
      if (columnIndices.TryGetValue(setting.LinkedCurve, out var index))
      {
        setting.VisibleIndex = index;
      }
    });
  }

  public void ApplyAveragesToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnAverages,
    DashboardPriceGridSettings priceGridSettings)
  {
    // Unlike widths and indices, every column is overwritten: a column with no entry in
    // columnAverages is reset to an empty array.
    priceGridSettings.PriceColumnSettings.ForEach(setting =>
    {
      setting.Averages = columnAverages.TryGetValue(setting.LinkedCurve, out var averages) ? averages : Array.Empty<int>();
    });
  }

  public void ApplyColumnAveragesToPriceGridSettings(LinkedCurve linkedCurve, int[] averages,
    DashboardPriceGridSettings priceGridSettings)
  {
    // Updates only the first column whose LinkedCurve equals the given one; if none matches, the
    // call does nothing.
    var columnSetting =
      priceGridSettings.PriceColumnSettings.Find(s => s.LinkedCurve == linkedCurve);
    if (columnSetting == null)
    {
      return; // No columnSetting to save averages to
    }

    columnSetting.Averages = averages;
  }

  public void ApplySpreadsToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnSpreads,
    DashboardPriceGridSettings priceGridSettings)
  {
    // Same rule as averages: columns missing from columnSpreads are cleared to an empty array.
    priceGridSettings.PriceColumnSettings.ForEach(setting =>
    {
      setting.Spreads = columnSpreads.TryGetValue(setting.LinkedCurve, out var spreads) ? spreads : Array.Empty<int>();
    });
  }

  public void ApplyColumnSpreadsToPriceGridSettings(LinkedCurve linkedCurve, int[] spreads,
    DashboardPriceGridSettings priceGridSettings)
  {
    // FirstOrDefault gives the same first-match result as Find in the averages method.
    var columnSetting =
      priceGridSettings.PriceColumnSettings.FirstOrDefault(s => s.LinkedCurve == linkedCurve);
    if (columnSetting == null)
    {
      return; // No columnSetting to save spreads to
    }

    columnSetting.Spreads = spreads;
  }

  public void ApplyHighlightsToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnHighlights, DashboardPriceGridSettings priceGridSettings)
  {
    ArgumentNullException.ThrowIfNull(priceGridSettings);

    // Columns missing from columnHighlights lose their highlights, set to an empty array.
    priceGridSettings.PriceColumnSettings.ForEach(setting =>
    {
      setting.Highlights = columnHighlights.TryGetValue(setting.LinkedCurve, out var highlights) ? highlights : Array.Empty<int>();
    });
  }

  public void ApplyShowPriceDirectionToPriceGridSettings(bool showPriceDirection, DashboardPriceGridSettings priceGridSettings)
  {
    ArgumentNullException.ThrowIfNull(priceGridSettings);
    priceGridSettings.ShowPriceDirection = showPriceDirection;
  }

  public void ApplyHeaderAlignmentToPriceGridSettings(HorizontalAlignment alignment, DashboardPriceGridSettings priceGridSettings)
  {
    ArgumentNullException.ThrowIfNull(priceGridSettings);
    priceGridSettings.HeaderAlignment = alignment;
  }

  public void ApplyColumnWidthToPriceGridSettings(int? columnWidth, DashboardPriceGridSettings priceGridSettings)
  {
    ArgumentNullException.ThrowIfNull(priceGridSettings);
    priceGridSettings.ColumnWidth = columnWidth;
  }

  public void ApplyNameToDashboardSettings(string dashboardName, DashboardSettings dashboardSettings)
  {
    // Assigns the name as given, including null or empty.
    dashboardSettings.Name = dashboardName;
  }

  public void ApplyLayoutToDashboardSettings(bool showPriceGrid, bool showScratchPad, DashboardSettings dashboardSettings)
  {
    ArgumentNullException.ThrowIfNull(dashboardSettings);
    // Both panel flags are set together, so a caller must pass the current value of the one it
    // does not mean to change.
    dashboardSettings.ShowPriceGridPanel = showPriceGrid;
    dashboardSettings.ShowScratchPadPanel = showScratchPad;
  }

  /// <summary>
  /// Returns the stored array itself, not a copy, so the new column shares it with the old one; a
  /// null lookup or missing curve yields an empty array.
  /// </summary>
  static int[] GetTenors(IReadOnlyDictionary<LinkedCurve, int[]> lookup,
    LinkedCurve id)
  {
    if (lookup == null)
      return Array.Empty<int>();

    if (!lookup.TryGetValue(id, out var columnSetting))
      return Array.Empty<int>();

    return columnSetting;
  }

  /// <summary>
  /// Returns null for a null lookup, a missing curve or a stored null width, so callers cannot tell
  /// these cases apart.
  /// </summary>
  static double? GetColumnWidthById(IReadOnlyDictionary<LinkedCurve, double?> lookup, LinkedCurve id)
  {
    if (lookup == null)
    {
      return null;
    }

    if (!lookup.TryGetValue(id, out var columnWidth))
    {
      return null;
    }

    return columnWidth;
  }
}
