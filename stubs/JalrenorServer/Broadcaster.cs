// Stand-in for the backend server: pushes changed topics to the admin hub and re-priced curves to the curve hub.
using System.Collections.Concurrent;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Microsoft.AspNetCore.SignalR;

namespace JalrenorServer;

public class Broadcaster
{
    private readonly ServerState _state;
    private readonly CurvePricer _pricer;
    private readonly IHubContext<AdminApiHub> _adminHub;
    private readonly IHubContext<CurvePublisherHub> _curveHub;

    public Broadcaster(ServerState state, CurvePricer pricer, IHubContext<AdminApiHub> adminHub, IHubContext<CurvePublisherHub> curveHub)
    {
        _state = state;
        _pricer = pricer;
        _adminHub = adminHub;
        _curveHub = curveHub;
    }

    /// <summary>Every price curve and FX curve some connection has subscribed to; re-priced after each write.</summary>
    public ConcurrentDictionary<LinkedCurve, byte> PriceCurves { get; } = new();
    public ConcurrentDictionary<int, byte> FxCurves { get; } = new();

    public static string UserGroup(int userId) => "user:" + userId;
    public static string TopicGroup(string topic) => "topic:" + topic;
    public static string CurveGroup(LinkedCurve curve) => $"curve:{curve.DefinitionType}:{curve.Id}";
    public static string FxGroup(int fxCurveId) => "fx:" + fxCurveId;

    public async Task Topics(params string[] topics)
    {
        foreach (var topic in topics)
        {
            var clients = ServerState.SubscribeTopics.Contains(topic) ? _adminHub.Clients.Group(TopicGroup(topic)) : _adminHub.Clients.All;
            await clients.SendAsync(topic, _state.Topic(topic));
        }
    }

    public async Task CurrentUser(int userId)
    {
        await _adminHub.Clients.Group(UserGroup(userId)).SendAsync("CurrentUser", _state.FindUser(userId));
    }

    public async Task ManualOverrides(List<ManualCurveDefinition<MonthlyTenor>> changed)
    {
        await _curveHub.Clients.All.SendAsync("ManualOverrides", changed);
    }

    /// <summary>Sends every subscribed curve's current prices to its subscribers.</summary>
    public async Task Reprice()
    {
        foreach (var curve in PriceCurves.Keys)
        {
            var priceCurve = _pricer.Price(curve);
            if (priceCurve != null)
            {
                await _curveHub.Clients.Group(CurveGroup(curve)).SendAsync("PriceCurve", curve, priceCurve);
            }
        }

        foreach (var id in FxCurves.Keys)
        {
            var fxCurve = _pricer.PriceFx(id);
            if (fxCurve != null)
            {
                await _curveHub.Clients.Group(FxGroup(id)).SendAsync("FxPriceCurve", id, fxCurve);
            }
        }
    }
}
