/*
 * Sends a grid's manual overrides for a linked curve as one derived curve definition update and
 * reports the outcome as an observable. The definition comes from the manual curve definition
 * builder and is sent through the derived curve update service on the task pool scheduler. Server
 * errors are rewrapped, and pricing failures are parsed into readable messages where possible.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Exceptions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides
{
    internal sealed class ManualOverridesUpdateCommandService : IManualOverridesUpdateCommandService
    {
        private readonly ICurveDefinitionLookupService _curveDefinitionLookupService;
        private readonly IManualCurveDefinitionBuilder _manualCurveDefinitionBuilder;
        private readonly IDerivedCurveDefinitionUpdateService _derivedCurveDefinitionUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;

        public ManualOverridesUpdateCommandService(
            ICurveDefinitionLookupService curveDefinitionLookupService,
            IManualCurveDefinitionBuilder manualCurveDefinitionBuilder,
            IDerivedCurveDefinitionUpdateService derivedCurveDefinitionUpdateService,
            ISchedulerProvider schedulerProvider)
        {
            _curveDefinitionLookupService = curveDefinitionLookupService;
            _manualCurveDefinitionBuilder = manualCurveDefinitionBuilder;
            _derivedCurveDefinitionUpdateService = derivedCurveDefinitionUpdateService;
            _schedulerProvider = schedulerProvider;
        }

        [Inject]
        public IPricingFailureParser PricingFailureParser { get; set; }

        public IObservable<Unit> UpdateManualOverrides(LinkedCurve linkedCurve, List<PriceCellViewModel> priceCells)
        {
            // Observable.Create defers the work, so nothing is built or sent until someone
            // subscribes, and each subscription sends the update again.
            return Observable.Create<Unit>(obs =>
            {
                var manualCurveDefinition = _manualCurveDefinitionBuilder.GetManualCurveDefinitionWithOverrides(linkedCurve.Id, priceCells);

                if (manualCurveDefinition == null)
                {
                    // The curve Id is unknown to the builder, so the call fails at once and
                    // returns a disposal that does nothing.
                    obs.OnError(new Exception("Missing Derived Curve"));
                    return () => { };
                }

                // Edit flags are cleared before sending, so later curve refreshes in
                // ManualCellUpdateService apply to these cells again.
                priceCells.ForEach(pc => pc.ManualOverride.Model().IsInEdit = false);

                // Sample passes on at most one value per second. The first value that gets through
                // is forwarded and then ends the sequence, so callers get at most one Unit.
                var seriesSub = _derivedCurveDefinitionUpdateService.Update(manualCurveDefinition!, _schedulerProvider.TaskPool)
                    .Sample(TimeSpan.FromMilliseconds(1000), _schedulerProvider.TaskPool)
                    .Subscribe(
                        u =>
                        {
                            obs.OnNext(u);
                            obs.OnCompleted();
                        },
                        ex =>
                        {
                            var error = GetError(ex);
                            obs.OnError(error);
                        },
                        obs.OnCompleted);

                // Unsubscribing disposes the inner subscription to the update stream.
                return () =>
                {
                    seriesSub.Dispose();
                };
            });
        }

        private Exception GetError(Exception ex)
        {
            // Parsed failure messages are kept only when the inner exception carries pricing
            // failures and the parser, using the curve name lookup, succeeds.
            if (ex.InnerException is PricingFailuresException { PricingFailures: { } } pfEx &&
                PricingFailureParser.TryParsePricingFailures(_curveDefinitionLookupService.CurveNameLookup, pfEx.PricingFailures!, out var parsedFailures))
            {
                return new Exception(ex.Message, new PricingFailuresMessagesException([.. parsedFailures]));
            }

            // Otherwise only the message is kept and the original inner exception is dropped.
            return new Exception(ex.Message);
        }
    }
}
