/*
 * Connection states during startup; NotSet is the default zero value.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public enum SystemStartupConnectState {
    NotSet,
    Connecting,
    Connected,
    HttpFailed,
}
