/*
 * Observes the unset fields of a manual price curve view model, given a string list, and emits
 * payload-free Unit notifications.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManualPriceCurveUnsetFieldsService
{
    IObservable<Unit> ObserveUnsetFields(ManualPriceCurveViewModel viewModel, IList<string> unsetFields);
}
