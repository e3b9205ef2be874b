/*
 * Observes unset fields without arguments, emitting Unit notifications that carry no data.
 */
using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveUnsetFieldsService
{
    IObservable<Unit> ObserveUnsetFields();
}
