/*
 * Observes validation without arguments and produces a stream of strings.
 */
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveValidationService
{
    IObservable<string> ObserveValidation();
}
