// Stand-in for the backend server: the curve publisher hub. On connect it sends the current manual overrides; a
// subscribe answers at once with the current curve for every known id and adds the caller to that curve's pushes.
using Jalrenor.DataContracts.DerivedCurves;
using Microsoft.AspNetCore.SignalR;

namespace JalrenorServer;

public class CurvePublisherHub : Hub
{
    private readonly ServerState _state;
    private readonly CurvePricer _pricer;
    private readonly Broadcaster _broadcaster;

    public CurvePublisherHub(ServerState state, CurvePricer pricer, Broadcaster broadcaster)
    {
        _state = state;
        _pricer = pricer;
        _broadcaster = broadcaster;
    }

    public override async Task OnConnectedAsync()
    {
        await Clients.Caller.SendAsync("ManualOverrides", _state.Topic(nameof(ServerState.ManualCurveDefinitions)));
    }

    public async Task SubscribePriceCurves(List<LinkedCurve> curves)
    {
        foreach (var curve in curves)
        {
            _broadcaster.PriceCurves.TryAdd(curve, 0);
            await Groups.AddToGroupAsync(Context.ConnectionId, Broadcaster.CurveGroup(curve));
            var priceCurve = _pricer.Price(curve);
            if (priceCurve != null)
            {
                await Clients.Caller.SendAsync("PriceCurve", curve, priceCurve);
            }
        }
    }

    public async Task UnsubscribePriceCurves(List<LinkedCurve> curves)
    {
        foreach (var curve in curves)
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, Broadcaster.CurveGroup(curve));
        }
    }

    public async Task SubscribeFxCurves(List<int> fxCurveIds)
    {
        foreach (var id in fxCurveIds)
        {
            _broadcaster.FxCurves.TryAdd(id, 0);
            await Groups.AddToGroupAsync(Context.ConnectionId, Broadcaster.FxGroup(id));
            var fxCurve = _pricer.PriceFx(id);
            if (fxCurve != null)
            {
                await Clients.Caller.SendAsync("FxPriceCurve", id, fxCurve);
            }
        }
    }

    public async Task UnsubscribeFxCurves(List<int> fxCurveIds)
    {
        foreach (var id in fxCurveIds)
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, Broadcaster.FxGroup(id));
        }
    }
}
