namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Holds the latest run state of one hub connection.
/// </summary>
public interface IHubConnectionRunStateService
{
    IObservable<HubConnectionRunState> RunState { get; }

    HubConnectionRunState Current { get; }

    void SetState(HubConnectionRunState state);
}
