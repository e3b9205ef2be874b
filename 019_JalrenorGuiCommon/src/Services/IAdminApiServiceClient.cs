using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Every write to the backend.
/// </summary>
public interface IAdminApiServiceClient
{
    /// <summary>
    /// Replaces existing entities of <typeparamref name="T"/>.
    /// </summary>
    Task<AdminApiResponse> Update<T>(IList<T> items);

    /// <summary>
    /// Adds new entities of <typeparamref name="T"/>.
    /// </summary>
    Task<AdminApiResponse> Add<T>(IList<T> items);

    /// <summary>
    /// Sends admin action requests.
    /// </summary>
    Task<AdminApiResponse> Action<T>(IList<T> actions);

    Task<AdminApiResponse> UpdateUserChatTenors(User user);

    Task<AdminApiResponse> UpdateMonthEndRoll(MonthEndRoll monthEndRoll);
}
