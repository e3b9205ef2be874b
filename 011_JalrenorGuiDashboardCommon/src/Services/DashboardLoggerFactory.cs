/*
 * Configures log4net from common.config once, when the factory is constructed, and then hands out
 * loggers that wrap log4net loggers. The constructor sets the global log file path property before
 * configuration runs, so the config can refer to it. ConfigureAndWatch also reloads the settings
 * whenever the file changes. Service status loggers are not supported here and throw.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;
using Jalrenor.ServiceContracts;
using log4net;
using log4net.Appender;
using log4net.Config;
using ILoggerFactory = Jalrenor.ServiceContracts.ILoggerFactory;
using Logger = Jalrenor.Gui.Common.Logger;

namespace Jalrenor.Gui.Dashboard.Common.Services;

[ExcludeFromCodeCoverage(Justification = "Only refactored so can easily be created in the shell bootstrapper to only be constructed once")]
public class DashboardLoggerFactory : ILoggerFactory
{

    public DashboardLoggerFactory(IJalrenorApplicationRunService jalrenorApplicationRunService)
    {
        // The config file is found in the application base folder, not the current working
        // directory.
        var configFileInfo = new FileInfo(Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase!, "common.config"));

        // Set before configuration runs so common.config can use it. For example, SettingsPath
        // "JalrenorDashboard" gives "<AppData>\JalrenorDashboard".
        GlobalContext.Properties["JalrenorGuiLogFilePath"] = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), jalrenorApplicationRunService.SettingsPath);

        // connect log4net to configuration information in common.config
        XmlConfigurator.ConfigureAndWatch(configFileInfo);
    }

    /// <summary>
    /// The logger is named after the given type; the string overload uses the name exactly as
    /// passed.
    /// </summary>
    public ILogger Create(Type type)
    {
        return new Logger(LogManager.GetLogger(type));
    }

    public ILogger Create(string loggerName)
    {
        return new Logger(LogManager.GetLogger(loggerName));
    }

    #region Note: Cannot implement on the client

    public IServiceStatusLogger CreateServiceStatusLogger(Type type, string statusKey = null, ServiceStatus initialState = ServiceStatus.Starting)
    {
        throw new NotImplementedException("This is only applicable for backend services");
    }

    public IServiceStatusLogger CreateServiceStatusLogger(string loggerName, string statusKey = null, ServiceStatus initialState = ServiceStatus.Starting)
    {
        throw new NotImplementedException("This is only applicable for backend services");
    }

    /// <summary>
    /// No per-instance state is kept, so the instance number is ignored and this same factory is
    /// returned.
    /// </summary>
    public ILoggerFactory SetInstance(int instance)
    {
        return this;
    }

    #endregion
}
