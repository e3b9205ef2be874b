/*
 * Adds a settable formula curve editor view model to ICurveUpdateService, whose create and update
 * calls take only a scheduler.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;

public interface IFormulaCurveUpdateService : ICurveUpdateService
{
    FormulaCurveEditorViewModel ViewModel { get; set; }
}
