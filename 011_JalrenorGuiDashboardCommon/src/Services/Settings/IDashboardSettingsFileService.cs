/*
 * Loads and saves the whole DashboardSettingsCollection as a unit, never single dashboards.
 */
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings {
    public interface IDashboardSettingsFileService {
        DashboardSettingsCollection LoadDashboardSettings();

        void SaveDashboardSettings(DashboardSettingsCollection dashboardSettings);
    }
}
