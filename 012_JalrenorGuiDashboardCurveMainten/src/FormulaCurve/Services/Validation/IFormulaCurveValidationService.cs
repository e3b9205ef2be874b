/*
 * Adds a settable formula curve editor view model to ICurveValidationService, whose
 * ObserveValidation takes no arguments.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;

public interface IFormulaCurveValidationService : ICurveValidationService
{
    FormulaCurveEditorViewModel FormulaCurveEditor { get; set; }
}
