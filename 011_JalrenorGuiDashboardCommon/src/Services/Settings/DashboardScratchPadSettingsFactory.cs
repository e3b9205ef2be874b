/*
 * Merges or removes per-worksheet settings in a scratch-pad settings object, matched by
 * WorksheetId. Both methods work on the WorksheetSettingsList of a Clone() of the input, then
 * assign the result back sorted by WorksheetId.
 */
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings;

public class DashboardScratchPadSettingsFactory : IDashboardScratchPadSettingsFactory
{
  public void ApplyScratchPadSettings(IEnumerable<WorksheetSettings> worksheetSettings, DashboardScratchPadSettings scratchPadSettings)
  {
    ArgumentNullException.ThrowIfNull(worksheetSettings);
    ArgumentNullException.ThrowIfNull(scratchPadSettings);
    var scrapPadList = ((DashboardScratchPadSettings)scratchPadSettings.Clone()).WorksheetSettingsList;

    // Each incoming entry replaces the first stored one with the same WorksheetId or is added; if
    // the input repeats an id, the later entry wins.
    foreach (var settings in worksheetSettings)
    {
      var worksheetSettingsFound = scrapPadList.Find(w => w.WorksheetId == settings.WorksheetId);
      if (worksheetSettingsFound != null)
      {
        scrapPadList.Remove(worksheetSettingsFound);
      }
      scrapPadList.Add(settings);
    }

    scratchPadSettings.WorksheetSettingsList = scrapPadList.OrderBy(w => w.WorksheetId).ToList();
  }

  public void RemoveWorksheetSettings(int worksheetId, DashboardScratchPadSettings scratchPadSettings)
  {
    ArgumentNullException.ThrowIfNull(scratchPadSettings);
    var scrapPadList = ((DashboardScratchPadSettings)scratchPadSettings.Clone()).WorksheetSettingsList;
    // An id with no match leaves the list unchanged apart from re-sorting.
    var worksheetSettingsFound = scrapPadList.Find(w => w.WorksheetId == worksheetId);
    if (worksheetSettingsFound != null)
    {
      scrapPadList.Remove(worksheetSettingsFound);
    }

    scratchPadSettings.WorksheetSettingsList = scrapPadList.OrderBy(w => w.WorksheetId).ToList();
  }

}
