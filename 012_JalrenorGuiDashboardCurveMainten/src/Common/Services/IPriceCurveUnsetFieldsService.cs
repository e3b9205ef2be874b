/*
 * Observes the unset fields of a price curve view model, given a string list, and emits
 * payload-free Unit notifications.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveUnsetFieldsService
{
    IObservable<Unit> ObserveUnsetFields(PriceCurveViewModel priceCurve, IList<string> unsetFields);
}
