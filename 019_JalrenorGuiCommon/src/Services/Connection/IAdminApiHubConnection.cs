namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// The admin API hub: the topics the backend pushes, and the subscriptions to the optional ones.
/// </summary>
public interface IAdminApiHubConnection
{
    IHubConnectionService Connection { get; }

    /// <summary>
    /// Every value the backend pushes for <paramref name="topic"/>.
    /// </summary>
    IObservable<T> Topic<T>(string topic);

    /// <summary>
    /// Asks the backend for an optional topic; kept and asked again after every reconnect.
    /// </summary>
    void Subscribe(string topic);
}
