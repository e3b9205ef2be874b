/*
 * Builds a string-keyed object dictionary of draft changes from a manual price curve view model
 * and the active curve definition.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

public interface IDraftCurveChangesService
{
    Dictionary<string, object> GetDraftCurveChanges(ManualPriceCurveViewModel viewModel, DataContracts.Curve.PriceCurveDefinition activeCurve);
}
