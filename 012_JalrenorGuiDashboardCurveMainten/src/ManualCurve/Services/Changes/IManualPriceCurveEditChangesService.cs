/*
 * Observes a manual price curve view model against a price curve definition and a string
 * collection, emitting Unit notifications that carry no data.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface IManualPriceCurveEditChangesService
{
    IObservable<Unit> ObserveChanged(ManualPriceCurveViewModel viewModel, PriceCurveDefinition priceCurveDefinition, ICollection<string> editChanges);
}
