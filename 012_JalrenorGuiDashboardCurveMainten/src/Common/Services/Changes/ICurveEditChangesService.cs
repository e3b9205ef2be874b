/*
 * Observes a price curve definition plus a string collection, emitting Unit notifications that
 * carry no payload.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

public interface ICurveEditChangesService
{
    IObservable<Unit> ObserveChanged(PriceCurveDefinition priceCurveDefinition, ICollection<string> editChanges);
}
