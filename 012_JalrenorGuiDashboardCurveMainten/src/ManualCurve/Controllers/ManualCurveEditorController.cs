/*
 * Drives the manual price curve editor view model. It loads combo data and a shared, published
 * stream of curve items, and clears the busy state once the first curve list, product definitions,
 * currencies and curve groups have all arrived. It then reacts to the user selecting a curve or
 * toggling create-new by rebuilding per-edit subscriptions held in _changedDisposables. Tool bar
 * Update, Undo and Cancel Draft streams go to handlers that create, update, delete or cancel
 * curves through injected services and report the outcome by popup or error dialog. Two flags stop
 * the controller's own writes to IsCreateNewCurve and the curve list from being handled as user
 * actions. InitializeCommand must run before any of this, and the injected properties are
 * dereferenced with ! so they must be set by then.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Data;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Controllers;

internal sealed class ManualCurveEditorController: IManualCurveEditorController, IDisposable
{
    /// <summary>
    /// Lot size put into a blank curve, both when create-new is switched on and when undo resets a
    /// new curve.
    /// </summary>
    private const int DefaultDsxLotSize = 1000;

    private readonly IManualPriceCurveDefinitionProvider _curveDefinitionProvider;
    private readonly ICurveControlService _curveControlService;
    private readonly IManualCurveEditorToolBarService _toolBar;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    /// <summary>
    /// Subscriptions that live as long as the controller; they are released only by Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    /// <summary>
    /// Holds the pending server call; assigning a new call disposes the previous subscription, so
    /// only the latest update or cancel reports back.
    /// </summary>
    private readonly SerialDisposable _serverUpdateDisposable = new();
    /// <summary>
    /// Holds the subscription that reselects the curve produced by the last server call; a new call
    /// replaces and disposes the old one.
    /// </summary>
    private readonly SerialDisposable _draftCurveItemMatching = new();

    /// <summary>
    /// Published curve item stream shared by the load gate in PopulateCombos and the draft matching
    /// services in MatchingDraftObservable.
    /// </summary>
    private IConnectableObservable<List<PriceCurveDefinitionStatusItem>> _connectableObservable;
    /// <summary>
    /// Subscriptions tied to the curve being edited; ClearCurveEditSubscriptions disposes and
    /// replaces the set, and it is null until that method first runs.
    /// </summary>
    private CompositeDisposable _changedDisposables;

    /// <summary>
    /// Set at the end of Initialize so a repeated command does not subscribe everything twice.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// True while ResetFromManualCurveUpdateCompleted writes IsCreateNewCurve, so the create-new
    /// subscription ignores that write.
    /// </summary>
    private bool _isAutoUpdateCreateNewCurve;
    /// <summary>
    /// True while SetPriceCurveDefinitionItems replaces the curve list, so the selection
    /// subscription ignores selection changes caused by the refresh.
    /// </summary>
    private bool _isAutoUpdatePriceCurveCombo;

    /// <summary>
    /// Draft change map stashed while the cancel-draft dialog is open, so No or a failed cancel can
    /// put it back.
    /// </summary>
    private Dictionary<string, object> _draftChangesRestore;

    public ManualCurveEditorViewModel ViewModel { get; } = new();

    public ManualCurveEditorController(
        IManualPriceCurveDefinitionProvider curveDefinitionProvider,
        ICurveControlService curveControlService,
        IManualCurveEditorToolBarService toolBar,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType());

        _curveDefinitionProvider = curveDefinitionProvider;
        _curveControlService = curveControlService;
        _toolBar = toolBar;
        _schedulerProvider = schedulerProvider;

        // Enum combos are filled here, before Initialize; the service-backed combos wait for
        // PopulateCombos.
        PopulateEnumComboItems();

        // Loading is deferred to this command, so the view decides when subscriptions start.
        ViewModel.InitializeCommand = new DelegateCommand(Initialize);
        ViewModel.CanSelectCurveAction = true;
        ViewModel.UnsetFields = [];
        ViewModel.EditChanges = [];

        ViewModel.MessageDialogPrompt.Header = "DSX Impact Warning";
        ViewModel.MessageDialogPrompt.DialogMessages = new List<string>
        {
            "Changing Name of a curve impacts DSX. Are you sure you wish to proceed?"
        };

        ViewModel.MessageDialogPrompt.DialogNoCommand = new DelegateCommand(() => { ViewModel.MessageDialogPrompt.ShowDialog = false; });
        // Yes goes straight to UpdateManualCurve, skipping the Name check in OnToolBarUpdate that
        // opened this dialog.
        ViewModel.MessageDialogPrompt.DialogYesCommand = new DelegateCommand(UpdateManualCurve);

        ViewModel.CancelDraftDialogPrompt.Header = "Cancel Draft Changes";
        ViewModel.CancelDraftDialogPrompt.DialogMessages = new List<string>
        {
            "Are you sure you wish to proceed?"
        };
        // No and Yes both close the dialog; No restores the stashed draft changes and Yes sends
        // the cancellation.
        ViewModel.CancelDraftDialogPrompt.DialogNoCommand = new DelegateCommand(OnCancelDraftCurveNo);
        ViewModel.CancelDraftDialogPrompt.DialogYesCommand = new DelegateCommand(OnCancelDraftCurveYes);
    }

    /// <summary>
    /// The finalizer path passes false, so it only marks the object disposed and releases no
    /// subscriptions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ManualCurveEditorController() { Dispose(false); }

    /// <summary>
    /// Property-injected services, each dereferenced with ! where used; ItemCollectionFactory is
    /// needed as soon as PopulateCombos connects the curve stream.
    /// </summary>
    [Inject] public IPriceCurveDefinitionItemCollectionFactory? ItemCollectionFactory { get; set; }
    [Inject] public IManualPriceCurveEditChangesService? EditChangesService { get; set; }
    [Inject] public IOptionalFieldsCheckService? OptionalFieldsCheckService { get; set; }
    [Inject] public IManualPriceCurveUnsetFieldsService? UnsetFieldsService { get; set; }
    [Inject] public IManualPriceCurveValidationService? ValidationService { get; set; }
    [Inject] public IManualPriceCurveTransformer? Transformer { get; set; }
    [Inject] public IDraftCurveChangesService? DraftCurveChangesService { get; set; }
    [Inject] public IDraftCurveChangesParser? DraftCurveChangesParser { get; set; }
    [Inject] public IManualPriceCurveUpdateService? ManualPriceCurveUpdateService { get; set; }
    [Inject] public ICurveDeletionService? CurveDeletionService { get; set; }
    [Inject] public IPopupNotificationService? PopupNotificationService { get; set; }
    [Inject] public IErrorMessageDialogService? ErrorMessageDialogService { get; set; }
    [Inject] public IDraftCurveItemMatchingService? DraftCurveItemMatchingService { get; set; }

    private void PopulateEnumComboItems()
    {
        // CurveType keeps every value, while region and unit of measure drop Unspecified so it
        // cannot be picked.
        ViewModel.CurveTypes = Enum.GetValues<CurveType>();
        ViewModel.CurveRegions = Enum
            .GetValues<CurveRegion>()
            .Except([CurveRegion.Unspecified])
            .ToList();
        ViewModel.UnitsOfMeasure = Enum
            .GetValues<UnitOfMeasure>()
            .Except([UnitOfMeasure.Unspecified])
            .ToList();
    }

    private void Initialize()
    {
        // Re-invoking the command after the first run does nothing, so handlers are never attached
        // twice.
        if (_initialized)
        {
            return;
        }

        ViewModel.BusyText = "Loading...";
        ViewModel.IsBusy = true;

        // User toggles of create-new reset the editor; writes made while
        // _isAutoUpdateCreateNewCurve is true are filtered out.
        ViewModel
            .ObservePropertyChanged(vm => vm.IsCreateNewCurve)
            .Where(_ => !_isAutoUpdateCreateNewCurve)
            .Subscribe(vm => OnCreateNewCurve(vm.IsCreateNewCurve))
            .AddTo(_disposables);

        // Null selections are dropped here, so code that clears the selection never triggers a
        // reload of the editor.
        ViewModel
            .ObservePropertyChanged(vm => vm.SelectedCurveDefinitionStatus)
            .Where(vm => !_isAutoUpdatePriceCurveCombo && vm.SelectedCurveDefinitionStatus != null)
            .Select(vm => vm.SelectedCurveDefinitionStatus!)
            .Subscribe(OnSelectedPriceCurveDefinition)
            .AddTo(_disposables);

        // Must run before the tool bar handlers are attached because it publishes and connects the
        // curve stream that later updates match against.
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

    private void PopulateCombos()
    {
        // Each list is subscribed on the service before its stream is read; null emissions are
        // filtered out below.
        _curveControlService.SubscribeCurrencyCodes();
        _curveControlService.SubscribeCurveGroups();
        _curveControlService.SubscribeProductDefinitions();
        _curveControlService.SubscribeCalendars();
        var currencyCodes = _curveControlService
            .CurrencyCodes
            .Where(currencies => currencies != null);
        var curveGroups = _curveControlService
            .CurveGroups
            .Where(groups => groups != null);
        var productDefinitions = _curveControlService
            .ProductDefinitions
            .Where(products => products != null);
        var calendars = _curveControlService
            .Calendars
            .Where(cals => cals != null);

        currencyCodes
            .Select(currencies => currencies!.Select(ccy => new CurrencyCodeItem(ccy)).ToList())
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values =>
            {
                ViewModel.CurrencyCodes = values;
            })
            .AddTo(_disposables);

        calendars
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(values =>
            {
                ViewModel.ActivationCalendars = values!.ToList();
                // After a calendar list reload, the curve's calendar id is looked up again; if no
                // calendar matches, FirstOrDefault leaves both the selection and the curve's
                // calendar null.
                if (!ViewModel.ManualPriceCurve.AutoActivationHolidayCalendarId.HasValue)
                {
                    return;
                }

                ViewModel.SelectedActivationCalendar =
                    ViewModel.ActivationCalendars.FirstOrDefault(c =>
                        c.Id == ViewModel.ManualPriceCurve.AutoActivationHolidayCalendarId);
                ViewModel.ManualPriceCurve.AutoActivationHolidayCalendar = ViewModel.SelectedActivationCalendar;
            })
            .AddTo(_disposables);


        // Publish shares one upstream subscription among all observers; Connect starts it
        // immediately and ties that connection to the controller's lifetime.
        _connectableObservable = ObservePriceCurveDefinitionItems()
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Publish();
        _connectableObservable
            .Connect()
            .AddTo(_disposables);

        // Fills the product combo with every definition; selecting a curve narrows it to that
        // curve's pricing tenor group.
        productDefinitions
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Select(defs => defs!.Select(p => new ProductDefinitionItem(p)).ToList())
            .Subscribe(values =>
            {
                ViewModel.ProductDefinitions = values;
            })
            .AddTo(_disposables);

        // Zip pairs first emissions and Take(1) ends after one pair, so OnLoaded runs once, when
        // the curve list and all three reference lists have each emitted at least once.
        _connectableObservable
            .Zip(productDefinitions, currencyCodes, curveGroups)
            .Take(1)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ =>
            {
                OnLoaded();
            })
            .AddTo(_disposables);
    }

    private IObservable<List<PriceCurveDefinitionStatusItem>> ObservePriceCurveDefinitionItems()
    {
        // Take(1) means only the first non-null user id is combined with curve lists; later user
        // changes are not seen.
        var currentUserId = _curveControlService
            .CurrentUser
            .Where(user => user != null)
            .Select(user => user!.Id)
            .Take(1);

        var priceCurveDefinitions = _curveDefinitionProvider
            .PriceCurveDefinitions(_schedulerProvider.TaskPool)
            .Where(curves => curves != null)
            .Select(curves => curves!.ToList());

        // Observable.Create builds the CombineLatest at subscription time, so
        // ItemCollectionFactory is read when the stream is connected, not when this method is
        // called.
        return Observable.Create<List<PriceCurveDefinitionStatusItem>>(obs =>
        {
            var disposable = priceCurveDefinitions
                .CombineLatest(currentUserId, ItemCollectionFactory!.CreateCollection)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(items =>
                {
                    // The view model gets the new list before observers see it, so matching
                    // services that set the selection find the item already in the combo.
                    SetPriceCurveDefinitionItems(items);
                    obs.OnNext(items);
                });

            return () => { disposable.Dispose(); };
        });
    }

    private void SetPriceCurveDefinitionItems(IList<PriceCurveDefinitionStatusItem> items)
    {
        // The flag set through this section is read by the selection subscription in Initialize,
        // which skips changes while it is true.
        using (new UpdateStateContextSection(updating =>
               {
                   _isAutoUpdatePriceCurveCombo = updating;
               }))
        {
            // Captured before the list is replaced, to decide whether the selected draft still
            // exists.
            var selectedId = ViewModel.SelectedCurveDefinitionStatus?.Id;
            // A selected draft that no curve in the snapshot references through PendingCurveId, and
            // that is not PendingNew in the new list, has its draft state reset, and the editor is
            // locked back to read-only.
            if (selectedId != null && ViewModel.IsDraftSelected && _curveControlService
                    .GetPriceCurveDefinitionsSnapshot()
                    .FirstOrDefault(curve => curve.PendingCurveId == selectedId) == null
                && items.FirstOrDefault(item => item.Id == selectedId)?.CurveDefinition.Status != EntityStatus.PendingNew)
            {
                // Everything an active edit would need is switched off, including Cancel Draft,
                // because the draft being edited has been resolved.
                ClearDraftChanges();
                ViewModel.CurveFieldsEnabled = false;
                ViewModel.IsReadonly = true;
                ViewModel.HasChanged = false;
                ViewModel.CanSelectCurveAction = true;
                _toolBar.SetCanUndoChanges(false);
                _toolBar.SetCanUpdate(false);
                _toolBar.SetCanCancelDraft(false);
                _toolBar.SetShowCancelButton(false);
            }

            // A new default view is made for each list, so the IsDraftCurrentUser grouping is
            // added to each new view rather than accumulating on one.
            ViewModel.PriceCurveDefinitions = CollectionViewSource.GetDefaultView(items);
            ViewModel.PriceCurveDefinitions.GroupDescriptions.Add(new PropertyGroupDescription("IsDraftCurrentUser"));
        }
    }

    private void OnLoaded()
    {
        ViewModel.IsBusy = false;
        ViewModel.BusyText = null;
    }

#region CurveDefs

    private void OnCreateNewCurve(bool createNewCurve)
    {
        // ClearEditor disposes the old per-edit subscriptions and makes a fresh set, which the
        // subscriptions added below depend on.
        ClearEditor();

        if (createNewCurve)
        {
            // Clearing the selection does not reload the editor, because the selection
            // subscription drops null.
            ViewModel.SelectedCurveDefinitionStatus = null;
            ViewModel.ManualPriceCurve.DsxLotSize = DefaultDsxLotSize;
            // Runs before the unset-field set is created, so edits made from here on are validated
            // as they are typed.
            EnablePropertyChangedAndValidation();

            ViewModel.CurveFieldsEnabled = true;
            ViewModel.IsReadonly = false;
            ViewModel.CanDeleteCurve = false;
            ViewModel.IsDeleteCurve = false;

            // Kept in _changedDisposables so that undo or the next selection disposes it with the
            // other edit subscriptions.
            ResetAndSubscribeUnsetFields()
                .AddTo(_changedDisposables);
        }
        else
        {
            // With create-new off the editor is left cleared and locked until a curve is selected.
            ViewModel.UnsetFields.Clear();
            ViewModel.CurveFieldsEnabled = false;
            ViewModel.IsReadonly = true;
        }
    }

    private void ClearEditor()
    {
        // Subscriptions are disposed before fields are cleared, so clearing the curve does not
        // fire change or validation handlers.
        ClearCurveEditSubscriptions();
        ClearValidationErrors();
        ClearDraftChanges();

        ClearEditChanges();
        _toolBar.SetShowCancelButton(false);
        _toolBar.SetCanCancelDraft(false);

        Transformer!.ClearPriceCurve(ViewModel);
    }

    private void OnSelectedPriceCurveDefinition(PriceCurveDefinitionStatusItem item)
    {
        UpdateFromSelectedCurveDefinition(item);
    }

    private void UpdateFromSelectedCurveDefinition(PriceCurveDefinitionStatusItem item)
    {
        // Edit state is reset, but validation errors and draft changes stay; they are recomputed
        // once the curve is transformed below.
        ClearCurveEditSubscriptions();
        ClearEditChanges();

        ViewModel.IsDeleteCurve = false;
        // The current user's own draft cannot be deleted; it can only be cancelled through the
        // tool bar.
        ViewModel.CanDeleteCurve = !item.IsDraftCurrentUser;

        _toolBar.SetShowCancelButton(item.IsDraftCurrentUser);
        _toolBar.SetCanCancelDraft(item.IsDraftCurrentUser);

        UpdateToolBar();

        var curveGroups = _curveControlService
            .CurveGroups
            .Where(cg => cg != null);
        // Guards against wiring edit tracking and validation more than once, since the
        // CombineLatest below fires again whenever product definitions or curve groups are
        // republished.
        var isEditWired = false;

        // Only products in the same pricing tenor group as the selected curve's product are
        // offered.
        var productDefinitions = _curveControlService
            .ProductDefinitions
            .Where(p => p != null)
            .Select(p => p!.Where(i => i.PricingTenorGroup == item
                .CurveDefinition
                .ProductDefinition
                .PricingTenorGroup));

        // Draft Items and there user can cancel
        if (item.IsDraftCurrentUser)
        {
            // Kept in _changedDisposables, so selecting another curve drops this Cancel Draft
            // handler.
            _toolBar
                .CancelDraft
                .Subscribe(_ => OnToolBarCancelDraft())
                .AddTo(_changedDisposables);
        }


        productDefinitions
            .CombineLatest(curveGroups, (pd, cg) => new { ProductDefinitions = pd, CurveGroups = cg })
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(o =>
            {
                ViewModel.ProductDefinitions = o.ProductDefinitions
                    .Select(p => new ProductDefinitionItem(p))
                    .ToList();

                // Each emission rewrites the editor from the stored definition, then recomputes
                // draft changes, which compare the transformed curve with its active curve.
                Transformer!.TransformPriceCurve(ViewModel, item.CurveDefinition, o.CurveGroups);
                SetDraftChangesIfDraftCurveUpdate(item);

                // Drafts owned by another user and active curves pending approval open read-only
                // and get no edit or validation subscriptions.
                ViewModel.IsReadonly = item.IsDraftOtherUser || item.IsActivePendingApproval;
                if (!ViewModel.IsReadonly && !isEditWired)
                {
                    isEditWired = true;
                    EditChangesService!
                        .ObserveChanged(
                            ViewModel.ManualPriceCurve,
                            item.CurveDefinition,
                            ViewModel.EditChanges)
                        .Subscribe(_ => OnChanged())
                        .AddTo(_changedDisposables);
                    EnablePropertyChangedAndValidation();
                }

                ViewModel.IsDraftSelected = item.IsDraft;
                ViewModel.CurveFieldsEnabled = true;
            })
            .AddTo(_changedDisposables);
    }

    private void SetDraftChangesIfDraftCurveUpdate(PriceCurveDefinitionStatusItem item)
    {
        // Finds the active curve whose PendingCurveId is this item's id; if none exists the item
        // is not a pending update to an active curve, and draft changes are cleared.
        var activeCurve =
            _curveControlService.GetPriceCurveDefinitionsSnapshot()
                .FirstOrDefault(curve => curve.PendingCurveId == item.Id);
        if (activeCurve == null)
        {
            ClearDraftChanges();
            return;
        }

        var draftChanges = DraftCurveChangesService!
            .GetDraftCurveChanges(ViewModel.ManualPriceCurve, activeCurve);

        ViewModel.DraftChanges = DraftCurveChangesParser!.ParseChanges(draftChanges);
    }

    /// <summary>
    /// All subscriptions made here go into _changedDisposables, so callers must make a fresh set
    /// first.
    /// </summary>
    private void EnablePropertyChangedAndValidation()
    {
        var curveGroups = _curveControlService
            .CurveGroups
            .Where(groups => groups != null)
            .ObserveOn(_schedulerProvider.Dispatcher);

        var selectedProductDefinitionObservable = ViewModel
            .ManualPriceCurve
            .ObservePropertyChanged(x => x.ProductDefinition)
            .Where(vm => vm.ProductDefinition is not null)
            .Select(vm => vm.ProductDefinition!.ProductDefinition);

        // Re-derives product fields whenever the chosen product changes or curve groups are
        // republished; nothing runs until a non-null product is picked.
        curveGroups
            .CombineLatest(selectedProductDefinitionObservable, (cg, pd) => new { CurveGroups = cg, ProductDefinition = pd })
            .Subscribe(o =>
            {
                Transformer!.TransformProduct(ViewModel, o.ProductDefinition, o.CurveGroups);
            })
            .AddTo(_changedDisposables);

        OptionalFieldsCheckService!
            .SubscribeOptionalFieldChecks(
                ViewModel.ManualCurveOptionalFlags,
                ViewModel.ManualPriceCurve)
            .AddTo(_changedDisposables);

        // Each emission names a property whose errors changed; a stream error is only logged,
        // after which Rx delivers no more validations.
        ValidationService
            !.ObserveValidation(ViewModel)
            .Subscribe(OnValidation,
                ex =>
                    _log.Error("Error validating Manual Curve : " + ex.Message))
            .AddTo(_changedDisposables);

        // Delete toggling is only watched if deletion was allowed when this ran; create-new sets
        // CanDeleteCurve false first, so new curves never get it.
        if (ViewModel.CanDeleteCurve)
        {
            ViewModel
                .ObservePropertyChanged(vm => vm.IsDeleteCurve)
                .Select(vm => vm.IsDeleteCurve)
                .Subscribe(OnIsDeleteCurve)
                .AddTo(_changedDisposables);
        }
    }

    private void OnIsDeleteCurve(bool value)
    {
        // Marking for deletion locks the fields so edits cannot be sent along with a delete.
        ViewModel.CurveFieldsEnabled = !value;
        UpdateToolBar();
    }

    private void OnChanged()
    {
        // Changed means the edit tracker has recorded at least one field name; an empty collection
        // clears the flag.
        ViewModel.HasChanged = ViewModel.EditChanges.Count > 0;
        UpdateToolBar();
    }

    private void OnValidation(string propertyName)
    {
        // Raises the view model's errors-changed notification for the reported property so the
        // view updates its error display.
        ViewModel.ManualPriceCurve.InvokeErrorsChanged(propertyName);
        UpdateToolBar();
    }

    private void UpdateToolBar()
    {
        // Worked case: HasChanged true, no errors, one unset field gives undo on, update off and
        // curve selection locked; with IsDeleteCurve true, update is on and selection stays
        // unlocked regardless of the other flags.
        var canUndo = ViewModel.HasChanged || ViewModel.ManualPriceCurve.HasErrors || ViewModel.IsDeleteCurve;
        var hasPendingEdits = ViewModel.HasChanged || ViewModel.ManualPriceCurve.HasErrors;
        ViewModel.CanSelectCurveAction = ViewModel.IsDeleteCurve || !hasPendingEdits;
        _toolBar.SetCanUndoChanges(canUndo);
        var canUpdate =
            (ViewModel.HasChanged && !ViewModel.ManualPriceCurve.HasErrors && ViewModel.UnsetFields.Count == 0) ||
            ViewModel.IsDeleteCurve;
        _toolBar.SetCanUpdate(canUpdate);
    }

    private void OnUndoChanges()
    {
        // Subscriptions are disposed before resetting, so restoring values does not record new
        // edits.
        ClearCurveEditSubscriptions();
        ClearValidationErrors();
        ViewModel.HasChanged = false;

        _toolBar.SetCanUndoChanges(false);
        _toolBar.SetCanUpdate(false);

        // A new curve is reset to a blank form with default lot size and all required fields
        // unset.
        if (ViewModel.IsCreateNewCurve)
        {
            Transformer!.ClearPriceCurve(ViewModel);
            ViewModel.ManualPriceCurve.DsxLotSize = DefaultDsxLotSize;
            EnablePropertyChangedAndValidation();
            ResetAndSubscribeUnsetFields()
                .AddTo(_changedDisposables);
        }
        else
        {
            // The delete flag is cleared first; reloading the selected curve then sets
            // CanDeleteCurve again from its draft ownership.
            ViewModel.IsDeleteCurve = false;
            ViewModel.CanDeleteCurve = false;
            if (ViewModel.SelectedCurveDefinitionStatus != null)
            {
                UpdateFromSelectedCurveDefinition(ViewModel.SelectedCurveDefinitionStatus);
            }
        }

        UpdateToolBar();
    }

#endregion

#region Manual PriceCurveDefinition update

    private IDisposable ResetAndSubscribeUnsetFields()
    {
        // These six fields start unset for a new curve; Update stays disabled until UnsetFields is
        // empty.
        ViewModel.UnsetFields = new ObservableCollection<string>
        {
            "Name",
            "Description",
            "CurveType",
            "ProductDefinition",
            "CurveRegion",
            "DsxUnitOfMeasure"
        };

        // Every emission from the service marks the editor changed and re-evaluates the tool bar.
        return UnsetFieldsService!
            .ObserveUnsetFields(ViewModel.ManualPriceCurve, ViewModel.UnsetFields)
            .Subscribe(_ =>
            {
                ViewModel.HasChanged = true;
                UpdateToolBar();
            });
    }

    private void OnToolBarUpdate()
    {
        // Renaming an existing or new curve asks for DSX confirmation first; deletes skip the
        // prompt.
        if (!ViewModel.IsDeleteCurve && ViewModel.EditChanges.Contains(nameof(ViewModel.ManualPriceCurve.Name)))
        {
            ViewModel.MessageDialogPrompt.ShowDialog = true;
            return;
        }

        UpdateManualCurve();
    }

    private void UpdateManualCurve()
    {
        ViewModel.MessageDialogPrompt.ShowDialog = false;
        ViewModel.IsBusy = true;
        ViewModel.BusyText = "Updating Curve Definition...";
        // The editor is locked before the call; success leaves it locked until the next selection
        // or create-new, while failure unlocks it.
        ViewModel.IsReadonly = true;
        ViewModel.CurveFieldsEnabled = false;

        _log.Info($"Updating Manual Price Curve : {ViewModel.ManualPriceCurve.Name},  IsNew [{ViewModel.IsCreateNewCurve}] ");
        // Exceptions thrown while building the request, such as a missing selection, go to the
        // same handler as server errors.
        try
        {
            _serverUpdateDisposable.Disposable = ManualPriceCurveUpdate()
                .Subscribe(OnManualPriceCurveUpdateCompleted, OnManualPriceCurveError);
        }
        catch (Exception e)
        {
            OnManualPriceCurveError(e);
        }
    }

    private IObservable<AdminApiActionCompleted> ManualPriceCurveUpdate()
    {
        // Without create-new there must be a selected curve to update or delete.
        if (!ViewModel.IsCreateNewCurve && ViewModel.SelectedCurveDefinitionStatus == null)
        {
            throw new InvalidOperationException("Missing SelectedPriceCurveDefinition");
        }

        // Subscribed before the server call so that when the refreshed curve list holds the
        // resulting item, the editor selects it.
        _draftCurveItemMatching.Disposable = MatchingDraftObservable()
            .Subscribe(item => ViewModel.SelectedCurveDefinitionStatus = item);

        if (ViewModel.IsCreateNewCurve)
        {
            return ManualPriceCurveUpdateService!
                .CreateManualPriceCurveDefinition(
                    ViewModel.ManualPriceCurve,
                    ViewModel.ManualCurveOptionalFlags,
                    _schedulerProvider.TaskPool);
        }

        // Delete is checked before update, so a curve marked for deletion is deleted even if
        // fields were edited.
        if (ViewModel.IsDeleteCurve)
        {
            return CurveDeletionService!
                .DeleteCurve(ViewModel.SelectedCurveDefinitionStatus.Id, AdminCurveType.Price, _schedulerProvider.TaskPool);
        }

        return ManualPriceCurveUpdateService!
            .UpdateManualPriceCurveDefinition(
                ViewModel.ManualPriceCurve,
                ViewModel.ManualCurveOptionalFlags,
                ViewModel.SelectedCurveDefinitionStatus.Id,
                _schedulerProvider.TaskPool);
    }

    private IObservable<PriceCurveDefinitionStatusItem?> MatchingDraftObservable()
    {
        // A new curve is matched by name, an active curve by its id and an existing draft by its
        // own id, each against the shared curve stream.
        if (ViewModel.IsCreateNewCurve)
        {
            return DraftCurveItemMatchingService!
                .NewCurveMatchingDraftItem(_connectableObservable, ViewModel.ManualPriceCurve.Name);
        }

        if (!ViewModel.IsDraftSelected)
        {
            return DraftCurveItemMatchingService!
                .ActiveCurveMatchingDraftItem(_connectableObservable, ViewModel.SelectedCurveDefinitionStatus!.Id);
        }

        return DraftCurveItemMatchingService!
            .ExistingDraftMatchingDraftItem(_connectableObservable, ViewModel.SelectedCurveDefinitionStatus!.Id);
    }

    private void OnManualPriceCurveUpdateCompleted(AdminApiActionCompleted actionCompleted)
    {
        // Resets edit state before the message is built, so the text is chosen after
        // IsCreateNewCurve has been set false.
        ResetFromManualCurveUpdateCompleted();

        ViewModel.IsBusy = false;
        if (!actionCompleted.CompletedWithWarnings)
        {
            _log.Info("Manual Price Curve Update Completed : " + ViewModel.ManualPriceCurve.Name);
            var text = ViewModel.IsCreateNewCurve ? "Manual Curve Definition Created" : "Manual Curve Definition Updated";
            PopupNotificationService!.SendPopupNotification(text);
            return;
        }

        _log.Warn("Manual Price Curve Update Completed with Warnings : " +
                  ViewModel.ManualPriceCurve.Name + " - " +
                  actionCompleted.WarningMessage);
        ErrorMessageDialogService!.ShowDialog(
            new ErrorMessageDialogArgs(
                "Manual Price Curve Update Completed with Warnings",
                actionCompleted.WarningMessage,
                showSendFeedback: true));
    }

    private void ResetFromManualCurveUpdateCompleted()
    {
        // The flag set through this section makes the create-new subscription skip the write
        // below, so the editor is not cleared by it.
        using (new UpdateStateContextSection(updating =>
               {
                   _isAutoUpdateCreateNewCurve = updating;
               }))
        {
            ClearCurveEditSubscriptions();
            if (ViewModel.IsCreateNewCurve)
            {
                ViewModel.IsCreateNewCurve = false;
            }

            ViewModel.HasChanged = false;

            ViewModel.CanSelectCurveAction = true;
            _toolBar.SetCanUndoChanges(false);
            _toolBar.SetCanUpdate(false);
        }
    }

    /// <summary>
    /// The edit state is kept and the fields unlocked, so the user can correct and resend.
    /// </summary>
    private void OnManualPriceCurveError(Exception error)
    {
        _log.Warn(
            "Manual Price Curve Update Failed : " +
            ViewModel.ManualPriceCurve.Name + " - " + error.Message);
        ErrorMessageDialogService!.ShowDialog(
            new ErrorMessageDialogArgs(
                "Manual Price Curve Update Failed",
                error.Message,
                showSendFeedback: true));

        // The editor is unlocked so the user can correct and retry.
        ViewModel.IsReadonly = false;
        ViewModel.CurveFieldsEnabled = true;
        ViewModel.IsBusy = false;
    }

#endregion

#region Manual PriceCurveDefinition Cancel Draft

    private void OnToolBarCancelDraft()
    {
        // Fields are locked and draft changes hidden while the confirmation dialog is open.
        ViewModel.CurveFieldsEnabled = false;
        ClearAndStoreDraftChanges();

        _toolBar.SetCanUndoChanges(false);
        _toolBar.SetCanUpdate(false);

        ViewModel.CancelDraftDialogPrompt.ShowDialog = true;
    }

    private void OnCancelDraftCurveNo()
    {
        ViewModel.CancelDraftDialogPrompt.ShowDialog = false;
        ViewModel.CurveFieldsEnabled = true;
        // Puts back the map stashed by OnToolBarCancelDraft before the tool bar is recomputed.
        RestoreDraftChanges();
        UpdateToolBar();
    }

    private void OnCancelDraftCurveYes()
    {
        ViewModel.CancelDraftDialogPrompt.ShowDialog = false;
        ViewModel.IsBusy = true;
        ViewModel.BusyText = "Cancelling Draft Curve...";

        _log.Info($"Cancelling Draft Curve : {ViewModel.ManualPriceCurve.Name},  IsNew [{ViewModel.IsCreateNewCurve}] ");
        try
        {
            // Shares the serial slot with updates, so starting a cancel drops any pending update
            // subscription.
            _serverUpdateDisposable.Disposable = CancelDraftCurveUpdate()
                .Subscribe(OnDraftCurveCancellationCompleted, OnDraftCurveCancellationError);
        }
        catch (Exception e)
        {
            OnManualPriceCurveError(e);
        }
    }

    private IObservable<AdminApiActionCompleted> CancelDraftCurveUpdate()
    {
        return CurveDeletionService!.CancelCurve(
            ViewModel.SelectedCurveDefinitionStatus!.Id,
            AdminCurveType.Price,
            _schedulerProvider.TaskPool);
    }

    private void OnDraftCurveCancellationCompleted(AdminApiActionCompleted actionCompleted)
    {
        // Busy is cleared before the reset, and the editor is cleared after the outcome is
        // reported.
        ViewModel.IsBusy = false;

        ResetFromManualCurveUpdateCompleted();

        if (!actionCompleted.CompletedWithWarnings)
        {
            _log.Info("Draft Curve Deletion Completed : " + ViewModel.ManualPriceCurve.Name);
            PopupNotificationService!.SendPopupNotification("Draft " + ViewModel.ManualPriceCurve.Name, "Deleted");
        }
        else
        {

            _log.Warn("Draft Curve Deletion Completed Completed with Warnings : " +
                      ViewModel.ManualPriceCurve.Name + " - " +
                      actionCompleted.WarningMessage);
            ErrorMessageDialogService!.ShowDialog(
                new ErrorMessageDialogArgs(
                    "Draft Curve Deletion Completed Completed with Warnings",
                    actionCompleted.WarningMessage,
                    showSendFeedback: true));
        }

        // Clearing the selection does not reload the editor because null selections are filtered
        // out.
        ClearEditor();
        ViewModel.SelectedCurveDefinitionStatus = null;
    }

    private void OnDraftCurveCancellationError(Exception error)
    {
        _log.Warn(
            "Manual Price Curve Update Failed : " +
            ViewModel.ManualPriceCurve.Name + " - " + error.Message);
        ErrorMessageDialogService!.ShowDialog(
            new ErrorMessageDialogArgs(
                "Manual Price Curve Update Failed",
                error.Message,
                showSendFeedback: true));

        // A failed cancel brings back the draft changes hidden when the dialog opened.
        RestoreDraftChanges();

        ViewModel.IsReadonly = false;
        ViewModel.CurveFieldsEnabled = true;
        ViewModel.IsBusy = false;
    }

#endregion

#region Draft Changes

    private void ClearAndStoreDraftChanges()
    {
        // Stores the current map by reference and shows an empty one while the decision is
        // pending.
        _draftChangesRestore = ViewModel.DraftChanges;
        ViewModel.DraftChanges = new Dictionary<string, object>();
    }

    private void RestoreDraftChanges()
    {
        // Assigns back whatever was stored, which is null if ClearDraftChanges ran since it was
        // saved.
        ViewModel.DraftChanges = _draftChangesRestore;
    }

    private void ClearDraftChanges()
    {
        ViewModel.DraftChanges = new Dictionary<string, object>();
        // Drops any stashed map, so a later restore cannot bring back stale changes.
        _draftChangesRestore = null;
    }

#endregion

    private void ClearEditChanges()
    {
        // A new collection, not Clear, so the edit tracker wired next binds to this instance and
        // not to the old one.
        ViewModel.EditChanges = new ObservableCollection<string>();
    }

    private void ClearValidationErrors()
    {
        // Keys are copied before clearing, so every property that had errors still gets an
        // errors-changed notification.
        var errorKeys = ViewModel.ManualPriceCurve.Errors.Keys.ToList();
        ViewModel.ManualPriceCurve.Errors.Clear();
        foreach (var errorKey in errorKeys)
        {
            ViewModel.ManualPriceCurve.InvokeErrorsChanged(errorKey);
        }
    }

    private void ClearCurveEditSubscriptions()
    {
        // The null-conditional covers the first call, before any set exists.
        _changedDisposables?.Dispose();
        _changedDisposables = new CompositeDisposable();
    }

    #region IDisposable
    public void Dispose()
    {
        // Finalization is suppressed before releasing, since Dispose(true) leaves nothing for the
        // finalizer.
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private bool _disposed;

    private void Dispose(bool disposing)
    {
        // Repeated calls return early, so each subscription set is disposed once.
        if (_disposed)
        {
            return;
        }

        // Subscriptions are released only on the explicit Dispose path, not from the finalizer.
        if (disposing)
        {
            _disposables.Dispose();
            _changedDisposables?.Dispose();
            _serverUpdateDisposable.Dispose();
            _draftCurveItemMatching.Dispose();
        }

        _disposed = true;
    }
    #endregion
}
