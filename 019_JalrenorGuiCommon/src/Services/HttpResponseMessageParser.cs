using System.Net.Http;
using Jalrenor.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// The body is an <see cref="AdminApiResponse"/>; without one the status code and reason phrase
/// stand in for it.
/// </summary>
public class HttpResponseMessageParser : IHttpResponseMessageParser
{
    private readonly JsonSerializerSettings _settings;

    public HttpResponseMessageParser(IContractResolver contractResolver)
    {
        _settings = JsonSettingsFactory.Create(contractResolver);
    }

    public async Task<AdminApiResponse> Parse(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        AdminApiResponse? parsed = null;
        try
        {
            parsed = JsonConvert.DeserializeObject<AdminApiResponse>(body, _settings);
        }
        catch (JsonException)
        {
            // Not an admin API body, e.g. a proxy's error page.
        }

        return parsed ?? new AdminApiResponse
        {
            IsSuccess = response.IsSuccessStatusCode,
            ReasonText = response.IsSuccessStatusCode ? null! : $"{(int)response.StatusCode} {response.ReasonPhrase}"
        };
    }
}
