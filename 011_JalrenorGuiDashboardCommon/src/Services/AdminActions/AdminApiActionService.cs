using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

/// <summary>
/// Sends admin actions of T to the admin API. Each call returns a cold observable: every
/// subscription sends its own request on the given scheduler, then emits one
/// AdminApiActionCompleted (with the service's warning, if any) and completes, or errors with the
/// service's reason text.
/// </summary>
public class AdminApiActionService<T> : IAdminApiActionService<T> where T : class
{
    private readonly IAdminApiServiceClient _adminApiServiceClient;

    public AdminApiActionService(IAdminApiServiceClient adminApiServiceClient)
    {
        _adminApiServiceClient = adminApiServiceClient;
    }

    public IObservable<AdminApiActionCompleted> Update(T value, IScheduler scheduler) =>
        Update(new List<T> { value }, scheduler);

    public IObservable<AdminApiActionCompleted> Update(IList<T> values, IScheduler scheduler) =>
        AdminApiRequest.Send(() => _adminApiServiceClient.Action(values),
            response => new AdminApiActionCompleted(response.WarningMessage), scheduler);
}
