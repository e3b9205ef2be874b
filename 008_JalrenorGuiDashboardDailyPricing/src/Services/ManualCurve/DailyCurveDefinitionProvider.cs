/*
 * Turns the shared stream of daily curve overrides into a stream for one curve: each subscriber to
 * GetDailyCurveDefinition gets its own subscription to ICurveControlService.DailyOverrides. Each
 * non-null override list that arrives is searched for the requested id, and the match is passed on
 * or the stream fails.
 */
using System;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve
{
    internal class DailyCurveDefinitionProvider : IDailyCurveDefinitionProvider
    {
        private readonly ICurveControlService _curveControlService;

        public DailyCurveDefinitionProvider(ICurveControlService curveControlService)
        {
            _curveControlService = curveControlService;
        }

        public IObservable<ManualCurveDefinition<Jalrenor.DataContracts.DailyTenor>> GetDailyCurveDefinition(int curveId) =>
            Observable.Create<ManualCurveDefinition<Jalrenor.DataContracts.DailyTenor>>
            (
                obs =>
                {
                    // Null lists are dropped before Find so that an absent list is not taken for a
                    // missing curve; Find yields null when no entry matches.
                    var disposable = _curveControlService.DailyOverrides
                       .Where(dailyOverrides => dailyOverrides != null)
                       .Select(dailyOverrides => dailyOverrides
                                                     .Find(o => o.Id == curveId))
                       .Subscribe(dailyOverride =>
                                      {
                                          if (dailyOverride != null)
                                          {
                                              obs.OnNext(dailyOverride);
                                          }
                                          else
                                          {
                                              // A list without the curve ends the stream with an
                                              // error, and Rx then ignores later lists for this
                                              // subscriber.
                                              obs.OnError(new InvalidOperationException("No Daily Curve Definition"));
                                          }
                                      },
                                  obs.OnCompleted);
                    // Disposing the caller's subscription releases the subscription to
                    // DailyOverrides.
                    return () => disposable.Dispose();
                }
            );
    }
}
