/*
 * Drives a product-definition editor: it loads product definitions, currency codes and curve
 * groups from the curve control service into the view model, lets the user edit an existing
 * definition or build a new one, and sends the result to the product update service. Initialize
 * must run first; it wires the view-model and toolbar streams that call the rest. Subscriptions
 * that live as long as the controller go into _disposables. Subscriptions tied to one edit session
 * go into _changedDisposables, which is replaced whenever editing restarts. UpdateToolBar turns
 * HasChanged, validation errors and unset fields into the toolbar and selection state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Controller;

internal sealed class ProductEditorController : IProductEditorController
{
    /// <summary>
    /// Holds the subscriptions made by Initialize and PopulateCombos; these are released only by
    /// Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    private readonly ICurveControlService _curveControlService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;
    private bool _disposed;
    private bool _initialized;
    private readonly IProductEditorToolBarService _toolBar;
    /// <summary>
    /// Per-session subscriptions (edit tracking, unset fields, validation). It is null until the
    /// first ClearProductEditSubscriptions, so that method must run before anything is added to it.
    /// </summary>
    private CompositeDisposable _changedDisposables;
    /// <summary>
    /// Assigning a new update subscription disposes the previous one, so at most one server update
    /// is observed at a time.
    /// </summary>
    private readonly SerialDisposable _serverUpdateDisposable = new();
    /// <summary>
    /// While true, the Initialize handlers ignore changes to IsCreateNewProduct and
    /// SelectedProductDefinition, so programmatic resets do not restart editing.
    /// </summary>
    private bool _isAutoUpdateCreateNewProduct;
    public ProductEditorViewModel ViewModel { get; } = new();
    public ProductEditorController(
        ICurveControlService curveControlService,
        IProductEditorToolBarService toolBar,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType());
        _curveControlService = curveControlService;
        _schedulerProvider = schedulerProvider;
        _toolBar = toolBar;
        PopulateEnumComboItems();
        ViewModel.InitializeCommand = new DelegateCommand(Initialize);
        // Empty lists here let UpdateToolBar read UnsetFields.Count and OnChanged read
        // EditChanges.Count before any product is loaded.
        ViewModel.UnsetFields = [];
        ViewModel.EditChanges = [];
        ViewModel.CanSelectProductAction = true;
        ViewModel.CanEditRestrictedFields = true;
    }

    [ExcludeFromCodeCoverage]
    ~ProductEditorController()
    {
        Dispose(false);
    }

    private void PopulateEnumComboItems()
    {
        ViewModel.PricingTenorGroups = Enum.GetValues<PricingTenorGroupType>().ToList();
        ViewModel.UnitsOfMeasure = Enum.GetValues<UnitOfMeasure>().ToList();
    }

    [Inject]
    public IProductTransformer Transformer { get; set; }

    [Inject]
    public IProductUnsetFieldsService UnsetFieldsService { get; set; }

    [Inject]
    public IProductEditChangesService EditChangesService { get; set; }

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

    [Inject]
    public IProductUpdateService ProductUpdateService { get; set; }

    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; }

    [Inject]
    public IProductValidationService ProductValidationService { get; set; }

    /// <summary>
    /// Runs once per controller; later calls return at the _initialized guard, so the subscriptions
    /// are never added twice.
    /// </summary>
    private void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        ViewModel.BusyText = "Loading...";
        ViewModel.IsBusy = true;
        ViewModel.CanSelectProductAction = true;
        ViewModel.IsReadonly = false;

        // Toggling create mode by hand clears the editor and, for a new product, starts a fresh
        // session.
        ViewModel.ObservePropertyChanged(vm => vm.IsCreateNewProduct)
            .Where(_ => !_isAutoUpdateCreateNewProduct)
            .Subscribe(vm => OnCreateNewProduct(vm.IsCreateNewProduct))
            .AddTo(_disposables);

        // Null selections are filtered out, so clearing the selection in OnCreateNewProduct does
        // not reload anything.
        ViewModel.ObservePropertyChanged(vm => vm.SelectedProductDefinition)
            .Where(vm => !_isAutoUpdateCreateNewProduct && vm.SelectedProductDefinition != null)
            .Select(vm => vm.SelectedProductDefinition)
            .Subscribe(OnSelectedProductDefinition)
            .AddTo(_disposables);

        // Starts the service subscriptions; the busy state set above is cleared only when the
        // product definition list arrives in SetProductDefinitionItems.
        PopulateCombos();

        _toolBar
            .UndoChanges
            .Subscribe(_ => OnUndoChanges())
            .AddTo(_disposables);

        _toolBar
            .Update
            .Subscribe(_ => OnToolBarUpdate())
            .AddTo(_disposables);

        _initialized = true;
    }

    private void SubscribeToValidation()
    {
        // Each validation result is handled on the dispatcher and only refreshes the toolbar. An
        // error is logged, and under Rx rules that subscription then stops for the rest of the
        // session.
        ProductValidationService.ObserveValidation(ViewModel)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(
                _ => UpdateToolBar(),
                ex => { _log.Error("Error validating Product : " + ex.Message); }
            )
            .AddTo(_changedDisposables);
    }

    /// <summary>
    /// Drops the session's subscriptions and edits, then rebuilds the session: a blank product for
    /// create mode, or the selected definition reloaded from its data.
    /// </summary>
    private void OnUndoChanges()
    {
        ClearProductEditSubscriptions();
        ProductValidationService?.ClearErrors(ViewModel);
        ViewModel.HasChanged = false;
        _toolBar.SetCanUndoChanges(false);
        _toolBar.SetCanUpdate(false);

        if (ViewModel.IsCreateNewProduct)
        {
            Transformer.ClearProduct(ViewModel);
            ResetAndSubscribeUnsetFields().AddTo(_changedDisposables);
            SubscribeToValidation();
        }
        else if (ViewModel.SelectedProductDefinition != null)
        {
            OnSelectedProductDefinition(ViewModel.SelectedProductDefinition);
        }

        UpdateToolBar();
    }

    private void OnToolBarUpdate()
    {
        UpdateProduct();
    }

    /// <summary>
    /// Locks the editor before sending, so no edits can be made while the update is in flight.
    /// </summary>
    private void UpdateProduct()
    {
        ViewModel.IsBusy = true;
        ViewModel.BusyText = "Updating Product Definition...";
        ViewModel.IsReadonly = true;
        ViewModel.ProductFieldsEnabled = false;

        _log.Info(
            $"Updating Product : {ViewModel.Product.Name},  IsNew [{ViewModel.IsCreateNewProduct}] "
        );

        try
        {
            // The observable is started on the task pool scheduler supplied to the service. An
            // exception thrown while building it, such as the missing-selection check in
            // ProductUpdate, is caught below and takes the same path as an asynchronous failure.
            _serverUpdateDisposable.Disposable = ProductUpdate()
                .Subscribe(OnProductUpdateCompleted, OnProductError);
        }
        catch (Exception ex)
        {
            OnProductError(ex);
        }
    }

    /// <summary>
    /// Runs after a successful server call. A result with warnings is shown as a dialog; without
    /// warnings only a popup is sent.
    /// </summary>
    private void OnProductUpdateCompleted(AdminApiActionCompleted actionCompleted)
    {
        _log.Info("Product Update Completed :  " + ViewModel.Product.Name);

        ResetFromProductUpdateCompleted();

        ViewModel.IsBusy = false;

        if (!actionCompleted.CompletedWithWarnings)
        {
            _log.Info("Product Update Completed : " + ViewModel.Product.Name);

            string title = ViewModel.IsCreateNewProduct ? "Product Definition Created" : "Product Definition Updated";

            PopupNotificationService.SendPopupNotification(title);
        }
        else
        {
            _log.Warn(
                "Product Update Completed with Warnings : "
                + ViewModel.Product.Name
                + " - "
                + actionCompleted.WarningMessage
            );
            ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs("Product Update Completed with Warnings", actionCompleted.WarningMessage, true));
        }

        UpdateToolBar();
    }

    /// <summary>
    /// Throws synchronously instead of returning a failing observable, so UpdateProduct's catch
    /// block handles this case.
    /// </summary>
    private IObservable<AdminApiActionCompleted> ProductUpdate()
    {
        if (!ViewModel.IsCreateNewProduct && ViewModel.SelectedProductDefinition == null)
        {
            throw new InvalidOperationException("Missing Selected Product Definition");
        }

        if (ViewModel.IsCreateNewProduct)
        {
            return ProductUpdateService.CreateProductDefinition(ViewModel.Product, _schedulerProvider.TaskPool);
        }

        return ProductUpdateService.UpdateProductDefinition(ViewModel.Product, ViewModel.SelectedProductDefinition.Id, _schedulerProvider.TaskPool);
    }

    /// <summary>
    /// Ends the session after a save. It clears subscriptions and edits and leaves create mode,
    /// then re-enables the editor with nothing pending.
    /// </summary>
    private void ResetFromProductUpdateCompleted()
    {
        // The section is given a setter for _isAutoUpdateCreateNewProduct, the flag the Initialize
        // handlers check. Switching IsCreateNewProduct to false inside it therefore does not clear
        // the editor through OnCreateNewProduct.
        using (new UpdateStateContextSection(updating => _isAutoUpdateCreateNewProduct = updating))
        {
            ClearProductEditSubscriptions();
            ClearEditChanges();

            if (ViewModel.IsCreateNewProduct)
            {
                ViewModel.IsCreateNewProduct = false;
            }

            ViewModel.HasChanged = false;
            ViewModel.CanSelectProductAction = true;
            ViewModel.ProductFieldsEnabled = true;
            ViewModel.IsBusy = false;
            ViewModel.IsReadonly = false;
            _toolBar.SetCanUndoChanges(false);
            _toolBar.SetCanUpdate(false);
        }

        // Called after the section closes, and with no id argument, so it falls back to the
        // selected definition's id.
        UpdateCanEditRestrictedFields();
    }

    private void OnProductError(Exception error)
    {
        _log.Warn("Product Update Failed : " + ViewModel.Product.Name + " - " + error.Message);

        // For an existing definition, the failed edits are discarded by reloading the definition.
        // In create mode the entered values stay in place so the user can correct them and retry.
        if (!ViewModel.IsCreateNewProduct && ViewModel.SelectedProductDefinition != null)
        {
            OnSelectedProductDefinition(ViewModel.SelectedProductDefinition);
        }

        ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs("Product Update Failed", error.Message, true));
        ViewModel.IsReadonly = false;
        ViewModel.ProductFieldsEnabled = true;
        ViewModel.IsBusy = false;
    }

    /// <summary>
    /// Pending edits or validation errors enable Undo and lock product selection. Update also needs
    /// every required field set. Example: HasChanged true, no errors and UnsetFields still holding
    /// "Name" gives Undo on, selection locked and Update off.
    /// </summary>
    private void UpdateToolBar()
    {
        bool hasPendingEdits = ViewModel.HasChanged || ViewModel.Product.HasErrors;
        bool canUndo = ViewModel.HasChanged || ViewModel.Product.HasErrors;
        _toolBar.SetCanUndoChanges(canUndo);
        ViewModel.CanSelectProductAction = !hasPendingEdits;
        bool canUpdate = ViewModel.HasChanged && !ViewModel.Product.HasErrors && ViewModel.UnsetFields.Count == 0;
        _toolBar.SetCanUpdate(canUpdate);
    }

    /// <summary>
    /// Resets the required-field list for a new product and returns its subscription for the caller
    /// to add to the session. Any emission marks the view model changed.
    /// </summary>
    private IDisposable ResetAndSubscribeUnsetFields()
    {
        ViewModel.UnsetFields =
        [
            "Name",
            "Description",
            "CurveGroup",
            "UnitOfMeasure",
            "LotSize",
            "PriceStep",
            "Precision",
            "CurrencyCode",
            "PricingTenorGroup",
        ];

        return UnsetFieldsService.ObserveUnsetFields(ViewModel.Product, ViewModel.UnsetFields)
            .Subscribe(_ =>
            {
                ViewModel.HasChanged = true;
                UpdateToolBar();
            });
    }

    /// <summary>
    /// ClearEditor runs first for both modes. It recreates _changedDisposables, which the
    /// new-product branch then fills.
    /// </summary>
    private void OnCreateNewProduct(bool isCreateNewProduct)
    {
        ClearEditor();

        if (isCreateNewProduct)
        {
            ViewModel.IsReadonly = false;
            ViewModel.SelectedProductDefinition = null;
            ViewModel.ProductFieldsEnabled = true;
            ViewModel.CanEditRestrictedFields = true;
            ResetAndSubscribeUnsetFields().AddTo(_changedDisposables);
            SubscribeToValidation();
        }
        else
        {
            // In view mode no fields are required and all editing is switched off until a
            // definition is selected.
            ViewModel.UnsetFields.Clear();
            ViewModel.ProductFieldsEnabled = false;
            ViewModel.IsReadonly = true;
            ViewModel.CanEditRestrictedFields = false;
        }
    }

    /// <summary>
    /// HasChanged reflects only whether EditChanges holds any entries, so editing a field back to
    /// its original value can clear it, depending on what EditChangesService leaves in the list.
    /// </summary>
    private void OnChanged()
    {
        ViewModel.HasChanged = ViewModel.EditChanges.Count > 0;
        UpdateToolBar();
    }

    private void ClearEditor()
    {
        ClearEditChanges();
        ClearProductEditSubscriptions();
        Transformer.ClearProduct(ViewModel);
    }

    private void ClearEditChanges()
    {
        ViewModel.EditChanges = [];
    }

    /// <summary>
    /// Starts an edit session for an existing definition. The product is rebuilt whenever either
    /// the currency code list or the curve group list emits, once both have produced a non-null
    /// value.
    /// </summary>
    private void OnSelectedProductDefinition(ProductDefinitionItem item)
    {
        ClearProductEditSubscriptions();
        ClearEditChanges();
        UpdateToolBar();

        var currencyCodes = _curveControlService.CurrencyCodes.Where(currencies => currencies != null);
        var curveGroups = _curveControlService.CurveGroups.Where(groups => groups != null);
        // Local to this session, so re-emissions of the lists only re-transform the product.
        // Change tracking and validation are subscribed once per selection.
        var isEditWired = false;

        currencyCodes.CombineLatest(curveGroups, (cc, cg) => (CurrencyCodes: cc, CurveGroups: cg))
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(o =>
            {
                Transformer.TransformProduct(
                    ViewModel,
                    item.ProductDefinition,
                    o.CurveGroups,
                    o.CurrencyCodes
                );

                if (!isEditWired)
                {
                    isEditWired = true;
                    // Changes are tracked against item.ProductDefinition, the loaded data, rather
                    // than against the freshly transformed view model.
                    EditChangesService.ObserveChanged(ViewModel.Product, item.ProductDefinition, ViewModel.EditChanges)
                        .Subscribe(_ => OnChanged())
                        .AddTo(_changedDisposables);
                    SubscribeToValidation();
                }

                ViewModel.ProductFieldsEnabled = true;
                UpdateCanEditRestrictedFields(item.ProductDefinition.Id);
            })
            .AddTo(_changedDisposables);
    }

    /// <summary>
    /// The three service subscriptions are requested before their streams are observed. Each
    /// non-null emission is mapped to item wrappers and assigned on the dispatcher.
    /// </summary>
    private void PopulateCombos()
    {
        _curveControlService.SubscribeCurrencyCodes();
        _curveControlService.SubscribeCurveGroups();
        _curveControlService.SubscribeProductDefinitions();

        _curveControlService
            .CurveGroups
            .Where(groups => groups != null)
            .Select(groups => groups.Select(g => new CurveGroupItem(g)).ToList())
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values => ViewModel.CurveGroups = values)
            .AddTo(_disposables);

        _curveControlService
            .CurrencyCodes
            .Where(currencies => currencies != null)
            .Select(currencies => currencies.Select(ccy => new CurrencyCodeItem(ccy)).ToList())
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values => ViewModel.CurrencyCodes = values)
            .AddTo(_disposables);

        _curveControlService
            .ProductDefinitions
            .Where(definitions => definitions != null)
            .Select(definitions => definitions.Select(p => new ProductDefinitionItem(p)).ToList())
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(SetProductDefinitionItems)
            .AddTo(_disposables);
    }

    /// <summary>
    /// Replaces the definition list, keeps the previous selection where possible, clears the
    /// initial busy state, and then reloads the selected definition into the editor.
    /// </summary>
    private void SetProductDefinitionItems(System.Collections.Generic.IList<ProductDefinitionItem> items)
    {
        using (new UpdateStateContextSection(updating => _isAutoUpdateCreateNewProduct = updating))
        {
            // Read before the list is replaced. If the product name is empty, no selection is
            // restored.
            string selectedProductDefinitionName = ViewModel.Product.Name;
            int? selectedProductDefinitionId = ViewModel.SelectedProductDefinition?.Id;
            // The view model receives the default collection view over the new list rather than
            // the list itself.
            ViewModel.ProductDefinitions = System.Windows.Data.CollectionViewSource.GetDefaultView(items);

            if (!string.IsNullOrEmpty(selectedProductDefinitionName))
            {
                // The selection is matched by name, so the product being edited stays selected
                // when the definition list is refreshed; a renamed product is found by its id.
                ViewModel.SelectedProductDefinition =
                    items.FirstOrDefault(i => i.Name == selectedProductDefinitionName)
                    ?? items.FirstOrDefault(i => i.Id == selectedProductDefinitionId);
            }

            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        // Runs outside the section, after the flag is restored, so the reload always happens here
        // explicitly. For a restored selection this discards any edit in progress.
        if (!ViewModel.IsCreateNewProduct && ViewModel.SelectedProductDefinition != null)
        {
            OnSelectedProductDefinition(ViewModel.SelectedProductDefinition);
        }
    }

    /// <summary>
    /// Ends the current session by disposing its subscriptions and starts an empty collection for
    /// the next one.
    /// </summary>
    private void ClearProductEditSubscriptions()
    {
        _changedDisposables?.Dispose();
        _changedDisposables = [];
    }

    /// <summary>
    /// Restricted fields are editable in create mode, when no definition id is known, or when no
    /// price curve definition references this product. Otherwise every referencing curve must be
    /// pending. Example: two referencing curves with one pending gives false.
    /// </summary>
    private void UpdateCanEditRestrictedFields(int? productDefinitionId = null)
    {
        if (ViewModel.IsCreateNewProduct)
        {
            ViewModel.CanEditRestrictedFields = true;
            return;
        }

        int? pdId = productDefinitionId ?? ViewModel.SelectedProductDefinition?.Id;
        if (!pdId.HasValue && ViewModel.SelectedProductDefinition == null)
        {
            ViewModel.CanEditRestrictedFields = true;
            return;
        }

        var pid = pdId ?? ViewModel.SelectedProductDefinition!.Id;
        // A null snapshot is treated the same as no referencing curves.
        var pcds = _curveControlService.GetPriceCurveDefinitionsSnapshot()
            ?.Where(pc => pc.ProductDefinition.Id == pid)
            .ToList()
            ?? [];

        if (pcds.Count == 0)
        {
            ViewModel.CanEditRestrictedFields = true;
            return;
        }

        bool allPending = pcds.All(pc => pc.Status.IsPending());
        ViewModel.CanEditRestrictedFields = allPending;
    }

    #region IDisposable Support

    /// <summary>
    /// Public disposal releases all subscriptions. Repeated calls return early at the _disposed
    /// guard.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // The finalizer passes false, so the managed subscription containers are touched only on
        // explicit disposal.
        if (disposing)
        {
            _disposables.Dispose();
            _changedDisposables?.Dispose();
            _serverUpdateDisposable.Dispose();
        }

        _disposed = true;
    }

    #endregion
}
