using Jalrenor.DataContracts.Configuration;
using Microsoft.AspNetCore.SignalR.Client;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Waits the configured delays in turn; once they are used up the connection gives up and closes.
/// </summary>
public class HubClientRetryPolicy : IHubClientRetryPolicy
{
    private readonly IConfigProvider _configProvider;

    public HubClientRetryPolicy(IConfigProvider configProvider)
    {
        _configProvider = configProvider;
    }

    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        var delays = _configProvider.Configuration.ReconnectDelaysSeconds;
        return retryContext.PreviousRetryCount < delays.Count
            ? TimeSpan.FromSeconds(delays[(int)retryContext.PreviousRetryCount])
            : null;
    }
}
