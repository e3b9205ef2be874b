/*
 * Declares a disposable editor controller that holds a price curve editor view model, settable
 * slots for every curve editing service (transform, update, validation, change tracking, unset and
 * optional fields, drafts, definition lookup), a curve type and an Initialize entry point.
 */
using System;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Controllers;

public interface ICurveEditorController : IDisposable
{
    PriceCurveEditorViewModel ViewModel { get; set; }
    ICurveEditorToolBarService ToolBar { get; set; }
    ICurveTransformer Transformer { get; set; }
    ICurveUpdateService CurveUpdateService { get; set; }
    ICurveValidationService ValidationService { get; set; }
    ICurveEditChangesService EditChangesService { get; set; }
    ICurveUnsetFieldsService UnsetFieldsService { get; set; }
    ICurveUnsetFieldsProvider UnsetFieldsProvider { get; set; }
    ICurveOptionalFieldsService OptionalFieldsService { get; set; }
    ICurveDraftChangesService DraftChangesService { get; set; }
    IPriceCurveDefinitionProvider PriceCurveDefinitionProvider { get; set; }
    /// <summary>
    /// Uses the same admin curve type enum that the price curve update service and the deletion
    /// service take.
    /// </summary>
    AdminCurveType CurveType { get; set; }
    /// <summary>
    /// Takes no arguments and returns nothing, so it can only work on the properties above or on
    /// state the implementation holds.
    /// </summary>
    void Initialize();
}
