using System.Net.Http;
using System.Text;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Services.Connection;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Posts JSON to a route under the admin API base address with the user header.
/// </summary>
public class AuthenticatedServiceClient : IAuthenticatedServiceClient
{
    private readonly HttpClient _httpClient;

    public AuthenticatedServiceClient(IConfigProvider configProvider, IHubConnectionUserService hubConnectionUserService)
    {
        _httpClient = new HttpClient { BaseAddress = new Uri(configProvider.Configuration.AdminApiBaseUrl) };
        _httpClient.DefaultRequestHeaders.Add(hubConnectionUserService.HeaderName, hubConnectionUserService.UserName);
    }

    public Task<HttpResponseMessage> PostAsync(string route, string json) =>
        _httpClient.PostAsync(route, new StringContent(json, Encoding.UTF8, "application/json"));
}
