/*
 * Sends a month-end roll update to the admin API and reports the outcome as a one-shot observable.
 * Nothing is sent until something subscribes. Each subscription schedules its own API call on the
 * given scheduler. On success the observable emits one Unit and then completes. On failure it
 * errors with the response's reason text or with the thrown exception, and the failure is logged.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services
{
    internal class RollPricesUpdateService : IRollPricesUpdateService
    {
        private readonly IAdminApiServiceClient _adminApiServiceClient;
        private readonly ILogger _log;

        public RollPricesUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
        {
            _adminApiServiceClient = adminApiServiceClient;
            // The logger is named after the runtime type of this instance.
            _log = loggerFactory.Create(GetType().Name);
        }

        public IObservable<Unit> UpdateMonthEndRoll(IScheduler scheduler, bool isResetMonthEndRoll)
        {
            return Observable.Create<Unit>(obs =>
            {
                // The handle returned by ScheduleAsync becomes the subscription's disposable,
                // tying the scheduled call to the subscriber's lifetime.
                return scheduler.ScheduleAsync(async (_, _) =>
                {
                    try
                    {
                        // The caller's flag becomes the third constructor argument; the first two
                        // arguments are fixed.
                        var monthEndRoll = new MonthEndRoll(1, true, isResetMonthEndRoll);
                        var response = await _adminApiServiceClient.UpdateMonthEndRoll(monthEndRoll);
                        // A successful response produces exactly one Unit followed by completion.
                        if (response.IsSuccess)
                        {
                            obs.OnNext(Unit.Default);
                            obs.OnCompleted();
                        }
                        else
                        {
                            // A non-success response ends the sequence with its ReasonText as the
                            // error message, and the error is logged afterwards.
                            obs.OnError(new Exception(response.ReasonText));
                            _log.Error("Failed to Update Roll Prices");
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from the call itself reaches the subscriber unchanged, and
                        // its message is logged.
                        obs.OnError(e);
                        _log.Error("Exception Updating Roll prices : " + e.Message);
                    }
                });
            });
        }
    }
}
