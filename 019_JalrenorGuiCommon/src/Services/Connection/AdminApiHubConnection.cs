using System.Reactive.Linq;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Each topic is a hub method of the same name carrying the full current list. On connect the backend
/// pushes the default topics by itself; the others come after a "Subscribe" call.
/// </summary>
public class AdminApiHubConnection : IAdminApiHubConnection
{
    private const string SubscribeMethod = "Subscribe";

    private readonly HashSet<string> _subscribedTopics = new();
    private readonly ILogger _log;

    public AdminApiHubConnection(IHubConnectionService connection, IConfigProvider configProvider, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        Connection = connection;
        Connection.Initialize("AdminApi", configProvider.Configuration.AdminApiHubUrl);
        Connection.Connected.Subscribe(_ => SendSubscriptions());
    }

    public IHubConnectionService Connection { get; }

    public IObservable<T> Topic<T>(string topic) =>
        Observable.Create<T>(observer => Connection.Client.On<T>(topic, observer.OnNext));

    public void Subscribe(string topic)
    {
        lock (_subscribedTopics)
        {
            _subscribedTopics.Add(topic);
        }

        if (Connection.IsConnected)
        {
            Send(topic);
        }
    }

    private void SendSubscriptions()
    {
        List<string> topics;
        lock (_subscribedTopics)
        {
            topics = _subscribedTopics.ToList();
        }

        topics.ForEach(Send);
    }

    private async void Send(string topic)
    {
        try
        {
            await Connection.Client.SendAsync(SubscribeMethod, topic).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Sent again on the next connect.
            _log.Warn($"Subscribe [{topic}] failed : {ex.Message}");
        }
    }
}
