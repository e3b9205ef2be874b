/*
 * Builds a new SignalR hub connection from a URL on each call. Every connection sends the user
 * name under the user service's header and serializes payloads with Newtonsoft, using settings
 * built from the contract resolver. Before each automatic reconnect attempt it asks the retry
 * policy how long to wait.
 */
using System.Reflection;
using Jalrenor.Serialization;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Adds the user header and the client kind and version to the hub URL, speaks JSON with the shared
/// settings, and reconnects by itself along the retry policy.
/// </summary>
public class AuthenticatedHubConnectionService : IAuthenticatedHubConnectionService
{
    private readonly IHubConnectionUserService _hubConnectionUserService;
    private readonly IHubClientRetryPolicy _retryPolicy;
    private readonly IContractResolver _contractResolver;
    private readonly IJalrenorApplicationRunService _applicationRunService;

    public AuthenticatedHubConnectionService(IHubConnectionUserService hubConnectionUserService,
                                             IHubClientRetryPolicy retryPolicy,
                                             IContractResolver contractResolver,
                                             IJalrenorApplicationRunService applicationRunService)
    {
        _hubConnectionUserService = hubConnectionUserService;
        _retryPolicy = retryPolicy;
        _contractResolver = contractResolver;
        _applicationRunService = applicationRunService;
    }

    public HubConnection Create(string url)
    {
        // If there is no entry assembly, or it has no version, the version sent is 0.0.0.0.
        var version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "0.0.0.0";
        var address = $"{url}?clientType={_applicationRunService.WebSocketClientType}&version={Uri.EscapeDataString(version)}";

        // When the policy returns null, SignalR stops reconnecting and raises Closed.
        return new HubConnectionBuilder()
               .WithUrl(address, options => options.Headers[_hubConnectionUserService.HeaderName] = _hubConnectionUserService.UserName)
               .AddNewtonsoftJsonProtocol(options => options.PayloadSerializerSettings = JsonSettingsFactory.Create(_contractResolver))
               .WithAutomaticReconnect(_retryPolicy)
               .Build();
    }
}
