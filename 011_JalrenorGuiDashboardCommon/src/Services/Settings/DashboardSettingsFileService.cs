/*
 * Loads and saves all dashboard settings as one XML file, using XmlSerializer on
 * DashboardSettingsCollection. The file location is fixed once in the constructor, so later
 * changes to the configuration or run service are not picked up.
 */
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Dashboard.Common.Settings;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings;

[ExcludeFromCodeCoverage]
public class DashboardSettingsFileService : IDashboardSettingsFileService
{
  private readonly string _settingsPath;
  private readonly string _settingsFile;

  readonly ILogger _log;
  public DashboardSettingsFileService(IConfigProvider configProvider, IJalrenorApplicationRunService jalrenorApplicationRunService,
    ILoggerFactory loggerFactory)
  {
    _log = loggerFactory.Create(this.GetType().Name);

    // The folder is the user's application-data folder, then the run service's SettingsPath, then
    // the environment name, so each environment keeps its own file.
    _settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), jalrenorApplicationRunService.SettingsPath, configProvider.Configuration.EnvironmentName);
    _settingsFile = Path.Combine(_settingsPath, "JalrenorDashboard.xml");

    _log.Info("Settings Path : " + _settingsFile);
  }

  public DashboardSettingsCollection LoadDashboardSettings()
  {
    try
    {
      var serializer = new XmlSerializer(typeof(DashboardSettingsCollection));
      using var streamReader = new StreamReader(_settingsFile);
      var settings = (DashboardSettingsCollection)serializer.Deserialize(streamReader);

      return settings;
    }
    catch (Exception ex)
    {
      // Any failure, such as a missing file on first run or unreadable XML, is logged and replaced
      // by an empty collection, so loading does not throw to the caller.
      _log.Error("Failed to load price grid settings :" + ex.Message);
      return new DashboardSettingsCollection
      {
        DashboardSettings = new List<DashboardSettings>(),
        InfoSettings = new DashboardInfoSettings(),
        Version = new DashboardVersion()
      };
    }
  }

  public void SaveDashboardSettings(DashboardSettingsCollection dashboardSettings)
  {
    try
    {
      if (!Directory.Exists(_settingsPath))
      {
        Directory.CreateDirectory(_settingsPath);
      }

      var serializer = new XmlSerializer(typeof(DashboardSettingsCollection));
      // File.Create truncates an existing file before the new content is written.
      using var streamWriter = File.Create(_settingsFile);
      serializer.Serialize(streamWriter, dashboardSettings);
    }
    catch (Exception ex)
    {
      // Unlike loading, save failures are rethrown after logging, so callers see them.
      _log.Error("Failed to save Dashboard settings :" + ex.Message);
      throw;
    }
  }

}
