/*
 * Builds and edits dashboard settings. Two methods take a filter and existing price grid settings
 * and return price grid settings. The Apply methods return nothing and take the settings to change
 * as their last argument; all of them act on price grid settings except the last two, which act on
 * DashboardSettings.
 */
using System.Collections.Generic;
using System.Windows;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings {
    public interface IDashboardPriceGridSettingsFactory {

        /// <summary>
        /// Combines a filter list with existing price grid settings and returns price grid
        /// settings.
        /// </summary>
        DashboardPriceGridSettings GetPriceGridSettingsWithFilter(IList<FilterSettingsItem> filter,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// Like the method above, but its name adds column order to the filtered result.
        /// </summary>
        DashboardPriceGridSettings GetFilterPriceGridSettingsWithColumnOrder(IList<FilterSettingsItem> filter, DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// Column widths are keyed by LinkedCurve, one width for each curve.
        /// </summary>
        void ApplyColumnWidthsToPriceGridSettings(Dictionary<LinkedCurve, double> columnWidths,
            DashboardPriceGridSettings priceGridSettings);

        void ApplyColumnIndicesToPriceGridSettings(Dictionary<LinkedCurve, int> columnIndices,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// The dictionary form covers many curves at once, while the next method sets the averages
        /// of a single LinkedCurve.
        /// </summary>
        void ApplyAveragesToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnAverages,
            DashboardPriceGridSettings priceGridSettings);

        void ApplyColumnAveragesToPriceGridSettings(LinkedCurve linkedCurve, int[] averages,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// Spreads follow the same dictionary versus single-curve split as averages.
        /// </summary>
        void ApplySpreadsToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnSpreads,
            DashboardPriceGridSettings priceGridSettings);

        void ApplyColumnSpreadsToPriceGridSettings(LinkedCurve linkedCurve, int[] spreads,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// Highlights come only in dictionary form, with an int array for each LinkedCurve.
        /// </summary>
        void ApplyHighlightsToPriceGridSettings(Dictionary<LinkedCurve, int[]> columnHighlights,
            DashboardPriceGridSettings priceGridSettings);

        void ApplyShowPriceDirectionToPriceGridSettings(bool showPriceDirection,
            DashboardPriceGridSettings priceGridSettings);

        void ApplyHeaderAlignmentToPriceGridSettings(HorizontalAlignment alignment,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// The width is a nullable int, so null is an allowed input.
        /// </summary>
        void ApplyColumnWidthToPriceGridSettings(int? columnWidth,
            DashboardPriceGridSettings priceGridSettings);

        /// <summary>
        /// Acts on DashboardSettings, not price grid settings.
        /// </summary>
        void ApplyNameToDashboardSettings(string dashboardName, DashboardSettings dashboardSettings);

        /// <summary>
        /// Sets whether the price grid and the scratch pad appear in the dashboard layout.
        /// </summary>
        void ApplyLayoutToDashboardSettings(bool showPriceGrid, bool showScratchPad,
            DashboardSettings dashboardSettings);
    }
}
