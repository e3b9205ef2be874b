namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Progress of a hub connection's first start (and of a start-up retry).
/// </summary>
public enum HubConnectingState
{
    NotSet,
    Connecting,
    Connected,
    Failed
}
