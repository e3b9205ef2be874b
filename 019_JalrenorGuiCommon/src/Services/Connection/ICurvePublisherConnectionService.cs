namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// State and control of the curve publisher connection.
/// </summary>
public interface ICurvePublisherConnectionService
{
    IObservable<HubConnectionStartupArgs?> StartupState { get; }

    IObservable<HubConnectionRunState> RunState { get; }

    bool IsConnected { get; }

    Task RestartConnect();
}
