/*
 * Applies a sequence of worksheet settings to scratch pad settings. It also removes one
 * worksheet's settings by its integer id.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings {
    public interface IDashboardScratchPadSettingsFactory {
        void ApplyScratchPadSettings(IEnumerable<WorksheetSettings> worksheetSettings,
            DashboardScratchPadSettings scratchPadSettings);

        void RemoveWorksheetSettings(int worksheetId, DashboardScratchPadSettings scratchPadSettings);
    }
}
