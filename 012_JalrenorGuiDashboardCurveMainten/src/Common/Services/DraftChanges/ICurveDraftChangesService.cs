/*
 * Updates draft changes from the active curve alone, so anything else it needs must come from the
 * implementation's own state.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

public interface ICurveDraftChangesService
{
    void UpdateDraftCurveChanges(PriceCurveDefinition activeCurve);
}
