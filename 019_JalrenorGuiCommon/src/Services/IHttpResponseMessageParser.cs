using System.Net.Http;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Reads the admin API's answer from an HTTP response.
/// </summary>
public interface IHttpResponseMessageParser
{
    Task<AdminApiResponse> Parse(HttpResponseMessage response);
}
