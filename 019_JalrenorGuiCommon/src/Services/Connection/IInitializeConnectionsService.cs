namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Starts both hub connections, and retries those whose start-up failed.
/// </summary>
public interface IInitializeConnectionsService
{
    void InitializeConnections();

    Task RetryConnect();
}
