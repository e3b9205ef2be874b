using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common;

/// <summary>
/// Identity of the running application: the client kind it reports to the server, the name of
/// its single-instance mutex and the AppData folder that holds its settings and logs.
/// </summary>
public interface IJalrenorApplicationRunService
{
    WebSocketClientType WebSocketClientType { get; }
    string MutexInstanceName { get; }
    string SettingsPath { get; }
}
