namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Holds the latest start-up report of one hub connection (null until it starts).
/// </summary>
public interface IHubConnectionStartupStateService
{
    IObservable<HubConnectionStartupArgs?> StartupState { get; }

    HubConnectionStartupArgs? Current { get; }

    void SetState(HubConnectionStartupArgs state);
}
