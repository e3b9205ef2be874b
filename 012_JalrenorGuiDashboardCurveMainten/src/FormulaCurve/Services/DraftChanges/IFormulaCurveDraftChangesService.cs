/*
 * Adds settable editor and formula curve view models to ICurveDraftChangesService, whose
 * UpdateDraftCurveChanges receives only the active curve definition.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;

public interface IFormulaCurveDraftChangesService : ICurveDraftChangesService
{
    PriceCurveEditorViewModel PriceCurveEditor { get; set; }
    FormulaCurveViewModel FormulaCurve { get; set; }
}
