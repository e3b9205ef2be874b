/*
 * Supplies manual price curve definitions as an observable of enumerables on a scheduler the
 * caller chooses.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManualPriceCurveDefinitionProvider
{
    IObservable<IEnumerable<PriceCurveDefinition>> PriceCurveDefinitions(IScheduler scheduler);
}
