/*
 * Keeps the latest start-up report in a BehaviorSubject that starts at null. Subscribers get null
 * until the first SetState, and after that the newest report on subscribing.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Replays the latest start-up report to every subscriber.
/// </summary>
public class HubConnectionStartupStateService : IHubConnectionStartupStateService
{
    private readonly BehaviorSubject<HubConnectionStartupArgs?> _startupState = new(null);

    public IObservable<HubConnectionStartupArgs?> StartupState => _startupState.AsObservable();

    public HubConnectionStartupArgs? Current => _startupState.Value;

    public void SetState(HubConnectionStartupArgs state) => _startupState.OnNext(state);
}
