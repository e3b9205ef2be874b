/*
 * Keeps the current run state in a BehaviorSubject that starts at NotSet, so each new subscriber
 * first gets the current state. SetState emits every value it is given, repeats included.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Replays the latest run state to every subscriber.
/// </summary>
public class HubConnectionRunStateService : IHubConnectionRunStateService
{
    private readonly BehaviorSubject<HubConnectionRunState> _runState = new(HubConnectionRunState.NotSet);

    public IObservable<HubConnectionRunState> RunState => _runState.AsObservable();

    public HubConnectionRunState Current => _runState.Value;

    public void SetState(HubConnectionRunState state) => _runState.OnNext(state);
}
