using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Sends entities of T to the admin API. Each call returns a cold observable: every subscription
/// sends its own request on the given scheduler, then emits one Unit and completes, or errors with
/// the service's reason text (pricing failures, if any, as the inner exception).
/// </summary>
public class AdminUpdateService<T> : IAdminUpdateService<T>
{
    private readonly IAdminApiServiceClient _adminApiServiceClient;
    private readonly ILogger _log;

    public AdminUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    {
        _adminApiServiceClient = adminApiServiceClient;
        _log = loggerFactory.Create(GetType().Name);
    }

    public IObservable<Unit> Update(T value, IScheduler scheduler) => Update(new List<T> { value }, scheduler);

    public IObservable<Unit> Update(IList<T> values, IScheduler scheduler) =>
        Send(() => _adminApiServiceClient.Update(values), scheduler, "Update");

    public IObservable<Unit> Add(T value, IScheduler scheduler) => Add(new List<T> { value }, scheduler);

    public IObservable<Unit> Add(IList<T> values, IScheduler scheduler) =>
        Send(() => _adminApiServiceClient.Add(values), scheduler, "Add");

    public IObservable<Unit> UpdateUserChatTenors(User value, IScheduler scheduler) =>
        Send(() => _adminApiServiceClient.UpdateUserChatTenors(value), scheduler, "Update User Chat Tenors");

    private IObservable<Unit> Send(Func<Task<AdminApiResponse>> request, IScheduler scheduler, string operation) =>
        AdminApiRequest.Send(request, _ => Unit.Default, scheduler, _log, $"{operation} {typeof(T).Name}");
}
