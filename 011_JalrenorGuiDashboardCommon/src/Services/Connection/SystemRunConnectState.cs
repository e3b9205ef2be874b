/*
 * Connection states after startup; NotSet is the default zero value.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public enum SystemRunConnectState {
    NotSet,
    FailedStartup,
    Connected,
    Reconnecting,
    Reconnected,
    ConnectionsExceeded,
    Closed,
}
