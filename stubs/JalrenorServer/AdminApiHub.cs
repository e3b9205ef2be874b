// Stand-in for the backend server: the admin API hub. On connect it sends the caller's user and every default topic;
// Subscribe(topic) answers at once and adds the caller to that topic's pushes.
using Microsoft.AspNetCore.SignalR;

namespace JalrenorServer;

public class AdminApiHub : Hub
{
    private readonly ServerState _state;

    public AdminApiHub(ServerState state)
    {
        _state = state;
    }

    public override async Task OnConnectedAsync()
    {
        var user = _state.FindUser(Context.GetHttpContext()!.Request.Headers[UserAccessMiddleware.UserHeader].ToString());
        await Groups.AddToGroupAsync(Context.ConnectionId, Broadcaster.UserGroup(user.Id));
        await Clients.Caller.SendAsync("CurrentUser", user);
        foreach (var topic in ServerState.DefaultTopics)
        {
            await Clients.Caller.SendAsync(topic, _state.Topic(topic));
        }

        // The curve settings screen reads the curve groups without subscribing to them.
        await Subscribe(nameof(ServerState.CurveGroups));
    }

    public async Task Subscribe(string topic)
    {
        var values = _state.Topic(topic);
        if (values == null)
        {
            return;
        }

        await Groups.AddToGroupAsync(Context.ConnectionId, Broadcaster.TopicGroup(topic));
        await Clients.Caller.SendAsync(topic, values);
    }
}
