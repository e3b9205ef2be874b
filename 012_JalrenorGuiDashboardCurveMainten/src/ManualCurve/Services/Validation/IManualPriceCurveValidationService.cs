/*
 * Observes validation of a manual curve editor view model and produces a stream of strings.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation;

public interface IManualPriceCurveValidationService
{
    IObservable<string> ObserveValidation(ManualCurveEditorViewModel viewModel);
}
