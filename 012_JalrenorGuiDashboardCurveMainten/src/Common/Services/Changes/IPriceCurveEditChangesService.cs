/*
 * Observes a price curve view model against a definition plus a string collection, emitting
 * payload-free Unit notifications.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;

public interface IPriceCurveEditChangesService
{
    IObservable<Unit> ObserveChanged(PriceCurveViewModel viewModel, PriceCurveDefinition priceCurveDefinition, ICollection<string> editChanges);
}
