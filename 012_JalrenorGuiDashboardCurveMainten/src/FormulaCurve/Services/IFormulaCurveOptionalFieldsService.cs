/*
 * Adds a settable price curve editor view model to ICurveOptionalFieldsService, whose subscribe
 * call takes no arguments.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;

public interface IFormulaCurveOptionalFieldsService : ICurveOptionalFieldsService
{
    PriceCurveEditorViewModel PriceCurveEditor { get; set; }
}
