/*
 * Sends admin writes over HTTP and turns each reply into an AdminApiResponse. The three generic
 * methods build the route from the element type's short name, the two named methods use fixed
 * routes, and all five go through Post. Post serializes the body with settings built once in the
 * constructor from the injected contract resolver, posts it through the authenticated client, and
 * hands the reply to the parser.
 */
using System.Net.Http;
using Jalrenor.DataContracts;
using Jalrenor.Serialization;
using Jalrenor.ServiceContracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Posts each write as JSON to its admin API route: entities by element type name, actions by
/// action type name. A backend that cannot be reached gives a failed response, not an exception.
/// </summary>
public class AdminApiServiceClient : IAdminApiServiceClient
{
    private readonly IAuthenticatedServiceClient _serviceClient;
    private readonly IHttpResponseMessageParser _responseParser;
    private readonly JsonSerializerSettings _settings;
    private readonly ILogger _log;

    public AdminApiServiceClient(IAuthenticatedServiceClient serviceClient,
                                 IHttpResponseMessageParser responseParser,
                                 IContractResolver contractResolver,
                                 ILoggerFactory loggerFactory)
    {
        _serviceClient = serviceClient;
        _responseParser = responseParser;
        _settings = JsonSettingsFactory.Create(contractResolver);
        _log = loggerFactory.Create(GetType().Name);
    }

    /// <summary>
    /// For example, Update on a list of Calendar posts to api/entities/Calendar/update, because the
    /// route uses the type name as written, without its namespace.
    /// </summary>
    public Task<AdminApiResponse> Update<T>(IList<T> items) => Post($"api/entities/{typeof(T).Name}/update", items);

    public Task<AdminApiResponse> Add<T>(IList<T> items) => Post($"api/entities/{typeof(T).Name}/add", items);

    public Task<AdminApiResponse> Action<T>(IList<T> actions) => Post($"api/actions/{typeof(T).Name}", actions);

    public Task<AdminApiResponse> UpdateUserChatTenors(User user) => Post("api/users/chattenors", user);

    public Task<AdminApiResponse> UpdateMonthEndRoll(MonthEndRoll monthEndRoll) => Post("api/monthendroll", monthEndRoll);

    /// <summary>
    /// Only HttpRequestException is turned into a failed response, with the exception message as
    /// the reason; any other exception reaches the caller. A reply that the parser marks as failed
    /// is logged as a warning and returned unchanged.
    /// </summary>
    private async Task<AdminApiResponse> Post(string route, object body)
    {
        try
        {
            // The response is disposed when the method leaves, so the parser must read it first;
            // awaiting Parse inside the using scope makes sure of that.
            using var response = await _serviceClient.PostAsync(route, JsonConvert.SerializeObject(body, _settings)).ConfigureAwait(false);
            var result = await _responseParser.Parse(response).ConfigureAwait(false);
            if (!result.IsSuccess)
            {
                _log.Warn($"POST {route} failed : {result.ReasonText}");
            }

            return result;
        }
        catch (HttpRequestException ex)
        {
            _log.Error($"POST {route} failed : {ex.Message}");
            return new AdminApiResponse { IsSuccess = false, ReasonText = ex.Message };
        }
    }
}
