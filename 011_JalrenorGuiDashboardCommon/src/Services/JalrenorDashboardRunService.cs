/*
 * Supplies the dashboard's fixed run settings: the dashboard web socket client type, a mutex
 * instance name, and the settings folder name that the logger factory combines with AppData.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;

namespace Jalrenor.Gui.Dashboard.Common.Services;

[ExcludeFromCodeCoverage(Justification = "Only refactored so that it can be constructed at the shell level")]
public class JalrenorDashboardRunService : IJalrenorApplicationRunService
{
    public WebSocketClientType WebSocketClientType => WebSocketClientType.Dashboard;
    public string MutexInstanceName => "JALRENOR_DASHBOARD";
    public string SettingsPath => @"JalrenorDashboard";
}
