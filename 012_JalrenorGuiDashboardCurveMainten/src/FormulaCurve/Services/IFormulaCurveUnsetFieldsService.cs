/*
 * Adds settable price curve editor and formula curve editor view models to
 * ICurveUnsetFieldsService, whose ObserveUnsetFields takes no arguments.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;

public interface IFormulaCurveUnsetFieldsService : ICurveUnsetFieldsService
{
    PriceCurveEditorViewModel PriceCurveEditor { get; set; }
    FormulaCurveEditorViewModel FormulaCurveEditor { get; set; }
}
