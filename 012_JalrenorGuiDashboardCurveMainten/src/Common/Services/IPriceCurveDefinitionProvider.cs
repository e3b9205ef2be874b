/*
 * Supplies price curve definitions as an observable of enumerables, and the caller chooses the
 * scheduler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveDefinitionProvider
{
    IObservable<IEnumerable<PriceCurveDefinition>> PriceCurveDefinitions(IScheduler scheduler);
}
