/*
 * Builds the formula-curve editor around one FormulaCurveEditorViewModel, giving its parts to each
 * injected service. It then hands those services to a shared curve editor controller tagged with
 * the Formula curve type. Because of this, the services and the shared controller all work on the
 * same view model instances. Initialization waits until the view model's InitializeCommand runs,
 * and it reaches the shared controller at most once after a successful run. Disposing releases the
 * shared controller, while the finalizer path only marks the object disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;

internal sealed class FormulaCurveEditorController : IFormulaCurveEditorController
{
    private readonly ICurveEditorController _curveEditorController;
    private bool _initialized;
    private bool _disposed;

    public FormulaCurveEditorViewModel ViewModel { get; } = new();

    public FormulaCurveEditorController(ICurveEditorController curveEditorController,
        IFormulaCurveEditorToolBarService toolBar,
        IFormulaCurveTransformer transformer,
        IFormulaCurveUpdateService curveUpdateService,
        IFormulaCurveValidationService validationService,
        IFormulaCurveEditChangesService editChangesService,
        IFormulaCurveUnsetFieldsService unsetFieldsService,
        IFormulaCurveUnsetFieldsProvider unsetFieldsProvider,
        IFormulaPriceCurveDefinitionProvider formulaPriceCurveDefinitionProvider,
        IFormulaCurveOptionalFieldsService optionalFieldsService,
        IFormulaCurveDraftChangesService draftChangesService)
    {
        _curveEditorController = curveEditorController;
        // The shared controller works on the price-curve part of the editor, while the
        // formula-specific services below also receive the formula part.
        _curveEditorController.ViewModel = ViewModel.PriceCurveEditor;
        transformer.ViewModel = ViewModel;
        curveUpdateService.ViewModel = ViewModel;
        validationService.FormulaCurveEditor = ViewModel;
        // The edit-changes service needs both halves, because its ObserveChanged merges a
        // price-curve stream with a formula-curve stream.
        editChangesService.FormulaCurve = ViewModel.FormulaCurve;
        editChangesService.PriceCurve = ViewModel.PriceCurveEditor.PriceCurve;
        unsetFieldsService.FormulaCurveEditor = ViewModel;
        unsetFieldsService.PriceCurveEditor = ViewModel.PriceCurveEditor;
        optionalFieldsService.PriceCurveEditor = ViewModel.PriceCurveEditor;
        draftChangesService.PriceCurveEditor = ViewModel.PriceCurveEditor;
        draftChangesService.FormulaCurve = ViewModel.FormulaCurve;

        // All services are set here in the constructor, so the shared controller has every one of
        // them before the command below can start it.
        _curveEditorController.ToolBar = toolBar;
        _curveEditorController.Transformer = transformer;
        _curveEditorController.CurveUpdateService = curveUpdateService;
        _curveEditorController.ValidationService = validationService;
        _curveEditorController.EditChangesService = editChangesService;
        _curveEditorController.UnsetFieldsService = unsetFieldsService;
        _curveEditorController.UnsetFieldsProvider = unsetFieldsProvider;
        _curveEditorController.OptionalFieldsService = optionalFieldsService;
        _curveEditorController.DraftChangesService = draftChangesService;
        _curveEditorController.PriceCurveDefinitionProvider = formulaPriceCurveDefinitionProvider;
        _curveEditorController.CurveType = AdminCurveType.Formula;

        // The shared controller is initialized only when this command executes, not during
        // construction.
        ViewModel.InitializeCommand = new DelegateCommand(Initialize);
    }

    [ExcludeFromCodeCoverage]
    ~FormulaCurveEditorController() => Dispose(false);

    private void Initialize()
    {
        // Once the first run succeeds, later executions of the command do nothing. The flag is set
        // after the call, so if Initialize throws it stays false and a later execution tries
        // again.
        if (!_initialized)
            _curveEditorController.Initialize();

        _initialized = true;
    }

    #region IDisposable support

    public void Dispose()
    {
        // Finalization is suppressed before the release work, so the finalizer does not run for an
        // explicitly disposed instance even if releasing the shared controller throws.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // Makes a second Dispose call, or a finalizer after Dispose, a no-op.
        if (_disposed)
            return;

        // Only an explicit Dispose releases the shared controller. On the finalizer path
        // (disposing false), other managed objects may already be finalized, so the controller is
        // left alone.
        if (disposing)
            _curveEditorController.Dispose();

        _disposed = true;
    }
    #endregion
}
