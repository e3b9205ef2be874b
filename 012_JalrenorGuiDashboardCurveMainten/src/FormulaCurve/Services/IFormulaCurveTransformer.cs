/*
 * Adds a settable formula curve editor view model to ICurveTransformer, whose void methods take no
 * target view model.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;

public interface IFormulaCurveTransformer : ICurveTransformer
{
    FormulaCurveEditorViewModel ViewModel { get; set; }
}
