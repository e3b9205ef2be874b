namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Life-cycle state of one hub connection.
/// </summary>
public enum HubConnectionRunState
{
    NotSet,
    Started,
    Connecting,
    Connected,
    ConnectionLost,
    Reconnecting,
    Reconnected,
    FailedTryConnect,
    ConnectionsExceeded,
    OutOfRetries,
    TryingToClose,
    Closed
}
