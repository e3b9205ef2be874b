using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Exceptions;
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

    public IObservable<AdminApiActionCompleted> Update(IList<T> values, IScheduler scheduler)
    {
        return Observable.Create<AdminApiActionCompleted>(obs => scheduler.ScheduleAsync(async (_, _) =>
        {
            try
            {
                var response = await _adminApiServiceClient.Action(values);
                if (response.IsSuccess)
                {
                    obs.OnNext(new AdminApiActionCompleted(response.WarningMessage));
                    obs.OnCompleted();
                }
                else
                {
                    var pricingFailures = response.PricingFailures is { Count: > 0 }
                        ? new PricingFailuresException(response.PricingFailures)
                        : null;
                    obs.OnError(new Exception(response.ReasonText, pricingFailures));
                }
            }
            catch (Exception e)
            {
                obs.OnError(e);
            }
        }));
    }
}
