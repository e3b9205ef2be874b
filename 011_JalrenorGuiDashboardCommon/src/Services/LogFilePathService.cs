/*
 * Finds the file that log4net's root file appender writes to. For a local install it returns the
 * appender's configured path. For a network deployment it searches LocalAppData\Packages for a
 * folder matching the settings path and environment name. It then takes the appender path from the
 * settings folder name onward and tries it under that folder's LocalCache\Roaming. If that file is
 * missing, it falls back to the appender path itself when that file exists, and otherwise returns
 * null. Each step is logged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using ILoggerFactory = Jalrenor.ServiceContracts.ILoggerFactory;

namespace Jalrenor.Gui.Dashboard.Common.Services;

[ExcludeFromCodeCoverage]
public class LogFilePathService : ILogFilePathService
{
    private readonly IPackageInfoProvider _packageInfoProvider;
    private readonly IJalrenorApplicationRunService _jalrenorApplicationRunService;
    private readonly ILogger _log;

    public LogFilePathService(IPackageInfoProvider packageInfoProvider, IJalrenorApplicationRunService jalrenorApplicationRunService, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _packageInfoProvider = packageInfoProvider;
        _jalrenorApplicationRunService = jalrenorApplicationRunService;
    }

    public string GetLogFilePath(string envName)
    {
        // return the file used in application logger (that is set in common.config)
        if (!_packageInfoProvider.IsNetworkDeployment)
        {
            // Returned without checking that the file exists; the result is null when no file
            // appender is configured.
            return GetLocal();
        }

        // attempt to process the path
        return GetNetworkDirect(envName);
    }

    private string GetNetworkDirect(string envName)
    {
        var packagesRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");
        _log.Info("Packages root: " + packagesRoot);

        // SettingsPath "JalrenorDashboard" with envName "UAT" gives "JalrenorDashboard*UAT_*".
        var searchPattern = _jalrenorApplicationRunService.SettingsPath + "*"+ envName +"_*";
        _log.Info("Searching for folder in root: " + searchPattern);

        // packages folder has the root config file with the full path not the network deployment path
        var directories = Directory.EnumerateDirectories(packagesRoot, searchPattern, SearchOption.TopDirectoryOnly);

        // Only the first matching folder is used; when several match, enumeration order decides
        // which.
        var root = directories.FirstOrDefault();

        if (root != null)
        {
            _log.Info("found folder: " + root);

            var localCacheRoaming = Path.Combine(root, "LocalCache", "Roaming");
            _log.Info("localCacheRoaming path: " + localCacheRoaming);

            var rootExtract = GetRootAppenderExtract(_jalrenorApplicationRunService.SettingsPath);
            // When the appender path does not contain the settings folder name, null is returned
            // here and the local fallback below is never tried.
            if (rootExtract == null)
                return null;
            var networkLogFile = Path.Combine(localCacheRoaming, rootExtract);

            if (File.Exists(networkLogFile))
            {
                _log.Info("found log file: " + networkLogFile);
                return networkLogFile;
            }
            _log.Info("did not find log file in: " + networkLogFile);
        }
        else
            _log.Info("did not find a matching folder in root");

        var local = GetRootAppenderFile();

        // File.Exists returns false for a null path, so a missing appender ends in the error log
        // and a null result.
        if (File.Exists(local))
        {
            _log.Info("found log file: " + local);
            return local;
        }

        _log.Error("did not find log file in: " + local);

        return null;
    }

    private string GetRootAppenderExtract(string jalrenorFolder)
    {
        var root = GetRootAppenderFile();

        if (root == null) return null;

        // The match is the first, case-sensitive occurrence. For example,
        // ...\AppData\Roaming\JalrenorDashboard\app.log gives JalrenorDashboard\app.log, which is
        // then joined to LocalCache\Roaming.
        var index = root.IndexOf(jalrenorFolder, StringComparison.InvariantCulture);


        if (index == -1)
            return null;

        var extract = root.Remove(0, index);
        _log.Info("extract = " + extract);

        return extract;
    }

    private static string GetLocal()
    {
        return GetRootAppenderFile();
    }

    private static string GetRootAppenderFile()
    { 
        // get file name from log4net FileAppender to determine the log file location
        var hierarchy = (Hierarchy)LogManager.GetRepository();
        var appenders = hierarchy.Root.Appenders;            
        // Only the first file appender on the root logger counts; with none, null is returned and
        // passed on by every caller.
        var fileAppender = appenders.OfType<FileAppender>().FirstOrDefault();

        var path = fileAppender?.File;

        return path;
    }
}
