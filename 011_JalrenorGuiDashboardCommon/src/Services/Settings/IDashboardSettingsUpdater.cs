/*
 * Declares the operations that change saved dashboard settings. Most take a page number that
 * selects which dashboard page the change targets, while the version and scratch pad confirmations
 * are not tied to a page.
 */
using System.Collections.Generic;
using System.Windows;
using Jalrenor.DataContracts.DerivedCurves;
using Windows.ApplicationModel;
namespace Jalrenor.Gui.Dashboard.Common.Services.Settings
{
    //interface defining what functions should be implemented for updating Dashboard
    public interface IDashboardSettingsUpdater
    {
        void AddDashboard(int pageNumber, string dashboardName);
        void RemoveDashboard(int pageNumber);
        /// <summary>
        /// Takes the name before the page number, the reverse of AddDashboard, so positional
        /// arguments must follow this order.
        /// </summary>
        void UpdateDashboardName(string name, int pageNumber);
        void UpdateLayout(bool showPriceGrid, bool showScratchPad, int pageNumber);
        void UpdateFilterSettings(IList<FilterSettingsItem> filter, int pageNumber, bool maintainColumnOrder);
        void UpdateColumnWidthSettings(Dictionary<LinkedCurve, double> columnWidths, int pageNumber);
        void UpdateBandVisibleIndexSettings(Dictionary<LinkedCurve, int> bandIndices, int pageNumber);
        /// <summary>
        /// Replaces the per-curve arrays for a whole page, whereas UpdateColumnAverages changes the
        /// array for one curve.
        /// </summary>
        void UpdateAverages(Dictionary<LinkedCurve, int[]> averages, int pageNumber);
        void UpdateSpreads(Dictionary<LinkedCurve, int[]> spreads, int pageNumber);
        void UpdateHighlights(Dictionary<LinkedCurve, int[]> highlights, int pageNumber);
        void UpdateShowPriceDirection(bool showPriceDirection, int pageNumber);
        void UpdateHeaderAlignment(HorizontalAlignment alignment, int pageNumber);
        void UpdateColumnWidth(int? width, int pageNumber);
        void UpdateVersion(PackageVersion version);
        void UpdateColumnAverages(int pageNumber, LinkedCurve linkedCurve, int[] averages);        
        /// <summary>
        /// Single-curve counterpart of UpdateSpreads.
        /// </summary>
        void UpdateColumnSpreads(int pageNumber, LinkedCurve linkedCurve, int[] spreads);
        void UpdateScratchPadNavigationConfirmed(bool confirmed);
        void UpdateScratchPadHelpConfirmed(bool confirmed);
    }
}
