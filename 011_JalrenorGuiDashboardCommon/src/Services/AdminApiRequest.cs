using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Exceptions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services;

/// <summary>
/// One request to the admin API as a cold observable: every subscription sends its own request on
/// the given scheduler, then emits the result of the successful response and completes, or errors
/// with the service's reason text (pricing failures, if any, as the inner exception).
/// </summary>
internal static class AdminApiRequest
{
    /// <param name="log">Where failures are logged as "[operation] : reason"; none when null.</param>
    public static IObservable<TResult> Send<TResult>(
        Func<Task<AdminApiResponse>> request,
        Func<AdminApiResponse, TResult> result,
        IScheduler scheduler,
        ILogger? log = null,
        string? operation = null)
    {
        return Observable.Create<TResult>(obs => scheduler.ScheduleAsync(async (_, _) =>
        {
            try
            {
                var response = await request();
                if (response.IsSuccess)
                {
                    obs.OnNext(result(response));
                    obs.OnCompleted();
                }
                else
                {
                    var pricingFailures = response.PricingFailures is { Count: > 0 }
                        ? new PricingFailuresException(response.PricingFailures)
                        : null;
                    obs.OnError(new Exception(response.ReasonText, pricingFailures));
                    log?.Error($"Failed to {operation} : {response.ReasonText}");
                }
            }
            catch (Exception e)
            {
                obs.OnError(e);
                log?.Error($"Exception on {operation} : {e.Message}");
            }
        }));
    }
}
