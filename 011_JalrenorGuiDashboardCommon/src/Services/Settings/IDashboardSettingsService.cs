/*
 * Joins the updater and reader contracts. It adds page-numbered operations: default
 * initialization, scratch pad binding updates and worksheet binding removal.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings {
    public interface IDashboardSettingsService : IDashboardSettingsUpdater, IDashboardSettingsReader {
        void InitializeWithDefaultSettings(int pageNumber);

        void UpdateScratchPadBindings(IEnumerable<WorksheetSettings> worksheetSettings, int pageNumber);

        void RemoveWorksheetBindings(int worksheetId, int pageNumber);
    }
}
