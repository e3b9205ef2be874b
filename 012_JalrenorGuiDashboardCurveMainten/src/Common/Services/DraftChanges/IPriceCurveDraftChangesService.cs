/*
 * Updates draft changes and is given the editor view model, the price curve view model and the
 * active curve definition explicitly.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

public interface IPriceCurveDraftChangesService
{
    void UpdateDraftCurveChanges(PriceCurveEditorViewModel priceCurveEditor, PriceCurveViewModel priceCurve, PriceCurveDefinition activeCurve);
}
