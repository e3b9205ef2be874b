using System.Net.Http;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// HTTP to the admin API, carrying the user's identity.
/// </summary>
public interface IAuthenticatedServiceClient
{
    Task<HttpResponseMessage> PostAsync(string route, string json);
}
