/*
 * Adds settable formula curve and price curve view models to ICurveEditChangesService, because the
 * inherited ObserveChanged takes neither of them.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

public interface IFormulaCurveEditChangesService : ICurveEditChangesService
{
    FormulaCurveViewModel FormulaCurve { get; set; }
    PriceCurveViewModel PriceCurve { get; set; }
}
