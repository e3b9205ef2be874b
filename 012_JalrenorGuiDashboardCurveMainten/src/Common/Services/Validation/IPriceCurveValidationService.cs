/*
 * Observes validation of a given price curve editor view model as a stream of strings.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

public interface IPriceCurveValidationService
{
    IObservable<string> ObserveValidation(PriceCurveEditorViewModel priceCurveEditor);
}
