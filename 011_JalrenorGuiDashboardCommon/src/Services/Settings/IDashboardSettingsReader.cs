/*
 * LoadSettings returns nothing, and results arrive through the observable collection, loaded flag
 * and dashboard-added streams. Synchronous members return settings for one page, a list of all
 * dashboard settings and the version.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings {
    public interface IDashboardSettingsReader {
        void LoadSettings();

        IObservable<DashboardSettingsCollection> DashboardSettings { get; }

        IObservable<bool> DashboardSettingsLoaded { get; }

        IObservable<DashboardSettings> DashboardAdded { get; }

        DashboardSettings GetDashboardSettingsForPage(int pageNumber);

        IList<DashboardSettings> DashboardSettingsSnapshot();

        DashboardVersion GetVersion();
    }
}
