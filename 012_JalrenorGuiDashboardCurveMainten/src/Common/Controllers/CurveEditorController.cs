/*
 * Drives a price curve editor view model. It loads reference data and the list of curve
 * definitions, switches between creating a new curve and editing a selected one, tracks edits,
 * unset fields and validation, and sends create, update, delete or draft-cancel requests.
 * Initialize must run after ViewModel, ToolBar and the services are assigned; it sets up the
 * dialogs and subscriptions and then starts PopulateCombos, which clears the busy state once every
 * data stream has produced a value. Subscriptions that last for the controller's lifetime go into
 * _disposables. Subscriptions for the curve being edited go into _changedDisposables, which
 * ClearCurveEditSubscriptions disposes and recreates whenever the edited curve changes. Server
 * requests are held in SerialDisposable fields, so starting a new request disposes the previous
 * one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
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
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Controllers
{
    /// <summary>
    ///     Controlling logic for the Price <see cref="PriceCurveEditorViewModel" /> instances defined within Curve
    ///     Maintenance Dashboard
    /// </summary>
#pragma warning disable CS0618 // Suppress correct warning but are forced to used to keep CurveType as public - this could become internal access now WPF app is being removed
    public sealed class CurveEditorController : ICurveEditorController, IDisposable
    {
        /// <summary>
        /// Lot size written into a blank curve when create mode starts and again when edits are
        /// undone in create mode.
        /// </summary>
        private const int DefaultDsxLotSize = 1000;

        /// <summary>
        /// Subscriptions made by Initialize and PopulateCombos; they are released only by Dispose.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private readonly ICurveControlService _curveControlService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;

        /// <summary>
        /// Subscriptions tied to the curve currently being edited. This stays null until
        /// ClearCurveEditSubscriptions first runs, so any path that adds to it must call that
        /// method (directly or through ClearEditor) beforehand.
        /// </summary>
        private CompositeDisposable _changedDisposables;

        /// <summary>
        /// Set while ResetFromManualCurveUpdateCompleted turns off IsCreateNewCurve, so the
        /// IsCreateNewCurve handler in Initialize does not clear the editor in response.
        /// </summary>
        private bool _isAutoUpdateCreateNewCurve;

        /// <summary>
        /// Set while SetPriceCurveDefinitionItems replaces the definitions view, so selection
        /// notifications raised by that swap are not treated as the user picking a curve.
        /// </summary>
        private bool _isAutoUpdatePriceCurveCombo;

        /// <summary>
        /// Holds the subscription to the current create, update, delete or cancel request;
        /// assigning a new one disposes the prior one.
        /// </summary>
        private readonly SerialDisposable _serverUpdateDisposable = new SerialDisposable();

        /// <summary>
        /// Holds the subscription that reselects the matching draft item after a save; each save
        /// replaces the previous subscription.
        /// </summary>
        private readonly SerialDisposable _draftCurveItemMatching = new SerialDisposable();
        /// <summary>
        /// Published stream of definition items. One upstream subscription feeds both the loading
        /// Zip and the draft matching service, and each later subscriber only sees values emitted
        /// after it subscribes.
        /// </summary>
        private IConnectableObservable<List<PriceCurveDefinitionStatusItem>> _connectableObservable;
        /// <summary>
        /// Draft changes saved while the cancel-draft prompt is open, so they can be put back on No
        /// or on failure. ClearDraftChanges sets this to null.
        /// </summary>
        private Dictionary<string, object> _draftChangesRestore;

        private bool _disposed;

        /// <summary>
        /// Passed to the delete and cancel-draft service calls.
        /// </summary>
        public AdminCurveType CurveType { get; set; } = AdminCurveType.Fx;

        public CurveEditorController(
            ICurveControlService curveControlService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            // A logger is created for this type; the other dependencies are stored for use when
            // Initialize runs.
            _log = loggerFactory.Create(GetType());
            _curveControlService = curveControlService;
            _schedulerProvider = schedulerProvider;
        }

#pragma warning restore CS0618

        /// <summary>
        /// Calls Dispose(false), which only sets the disposed flag; subscriptions are released only
        /// through the public Dispose.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~CurveEditorController()
        {
            Dispose(false);
        }

        /// <summary>
        ///     View model
        /// </summary>
        public PriceCurveEditorViewModel ViewModel { get; set; }

        public ICurveEditorToolBarService ToolBar { get; set; }

        public ICurveTransformer Transformer { get; set; }

        public ICurveUpdateService CurveUpdateService { get; set; }

        [Inject]
        public IPriceCurveDefinitionItemCollectionFactory ItemCollectionFactory { get; set; }

        /// <summary>
        ///     Handles curve deletion logic
        /// </summary>
        [Inject]
        public ICurveDeletionService CurveDeletionService { get; set; }

        public ICurveValidationService ValidationService { get; set; }

        /// <summary>
        ///     Collects a list of all changed fields within the <see cref="PriceCurveEditorViewModel.PriceCurve" /> vs the
        ///     selected <see cref="PriceCurveDefinition" />
        /// </summary>
        public ICurveEditChangesService EditChangesService { get; set; }

        /// <summary>
        ///     Collects <see cref="PriceCurveEditorViewModel.PriceCurve" /> optional fields which have not been set
        /// </summary>
        public ICurveUnsetFieldsService UnsetFieldsService { get; set; }

        /// <summary>
        ///     Monitors <see cref="PriceCurveEditorViewModel.PriceCurve" /> optional fields and updates field enabled state
        /// </summary>
        public ICurveOptionalFieldsService OptionalFieldsService { get; set; }

        /// <summary>
        ///     <see cref="PriceCurveEditorViewModel.DraftChanges" /> update service
        /// </summary>
        public ICurveDraftChangesService DraftChangesService { get; set; }

        /// <summary>
        ///     Provides a list of required fields for the <see cref="PriceCurveViewModel" />
        /// </summary>
        public ICurveUnsetFieldsProvider UnsetFieldsProvider { get; set; }

        /// <summary>
        ///     Provides all instances of the <see cref="PriceCurveDefinition" />
        /// </summary>
        public IPriceCurveDefinitionProvider PriceCurveDefinitionProvider { get; set; }

        [Inject]
        public IDraftCurveItemMatchingService DraftCurveItemMatchingService { get; set; }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; }

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

        private void PopulateEnumComboItems()
        {
            // Every curve type is offered. Region and unit lists leave out their Unspecified
            // members, so neither can be chosen in the editor.
            ViewModel.CurveTypes = Enum.GetValues<CurveType>();

            ViewModel.CurveRegions = Enum.GetValues<CurveRegion>()
                .Except(new[] { CurveRegion.Unspecified })
                .ToList();

            ViewModel.UnitsOfMeasure = Enum.GetValues<UnitOfMeasure>()
                .Except(new[] { UnitOfMeasure.Unspecified })
                .ToList();
        }

        /// <summary>
        ///     Initializes the controller logic once the view has been loaded and subscribes to events within the
        ///     <see cref="PriceCurveEditorViewModel" />  instance
        /// </summary>
        public void Initialize()
        {
            // The editor stays busy until OnLoaded runs after the first full set of data arrives.
            ViewModel.BusyText = "Loading...";
            ViewModel.IsBusy = true;
            ViewModel.CanSelectCurveAction = true;
            ViewModel.UnsetFields = new ObservableCollection<string>();
            ViewModel.EditChanges = new ObservableCollection<string>();

            // Name-change prompt. No only hides it; Yes calls UpdateManualCurve, which hides the
            // prompt itself before it starts the request.
            ViewModel.MessageDialogPrompt.Header = "DSX Impact Warning";
            ViewModel.MessageDialogPrompt.DialogMessages = new List<string>
            {
                "Changing Name of a curve impacts DSX. Are you sure you wish to proceed?"
            };
            ViewModel.MessageDialogPrompt.DialogNoCommand = new DelegateCommand(() => ViewModel.MessageDialogPrompt.ShowDialog = false);
            ViewModel.MessageDialogPrompt.DialogYesCommand = new DelegateCommand(UpdateManualCurve);

            // Prompt shown by OnToolBarCancelDraft; its commands either restore the saved draft
            // changes or send the cancel request.
            ViewModel.CancelDraftDialogPrompt.Header = "Cancel Draft Changes";
            ViewModel.CancelDraftDialogPrompt.DialogMessages = new List<string>
            {
                "Are you sure you wish to proceed?"
            };
            ViewModel.CancelDraftDialogPrompt.DialogNoCommand = new DelegateCommand(OnCancelDraftCurveNo);
            ViewModel.CancelDraftDialogPrompt.DialogYesCommand = new DelegateCommand(OnCancelDraftCurveYes);

            PopulateEnumComboItems();

            // Changes to IsCreateNewCurve made by the controller itself are filtered out by the
            // flag, so only user toggles reset the editor.
            ViewModel.ObservePropertyChanged(vm => vm.IsCreateNewCurve).Where(_ => !_isAutoUpdateCreateNewCurve)
                .Subscribe(vm => OnCreateNewCurve(vm.IsCreateNewCurve))
                .AddTo(_disposables);

            // A null selection is ignored, so setting SelectedCurveDefinitionStatus to null in
            // create mode or after a draft cancel does not load anything.
            ViewModel.ObservePropertyChanged(vm => vm.SelectedCurveDefinitionStatus)
                .Where(vm => !_isAutoUpdatePriceCurveCombo && vm.SelectedCurveDefinitionStatus != null)
                .Select(vm => vm.SelectedCurveDefinitionStatus)
                .Subscribe(OnSelectedPriceCurveDefinition)
                .AddTo(_disposables);

            // The dialog commands and view model handlers are wired before data starts arriving
            // from PopulateCombos.
            PopulateCombos();

            // toolbar subscriptions
            ToolBar.UndoChanges.Subscribe(_ => OnUndoChanges()).AddTo(_disposables);
            // Toolbar streams are subscribed for the controller's lifetime, so undo and update
            // work in both create and edit modes.
            ToolBar.Update.Subscribe(_ => OnToolBarUpdate()).AddTo(_disposables);
        }

        private void PopulateCombos()
        {
            // Subscriptions for the three reference data sets are requested before their streams
            // are read; each stream is then filtered to skip null values.
            _curveControlService.SubscribeCurrencyCodes();
            _curveControlService.SubscribeCurveGroups();
            _curveControlService.SubscribeProductDefinitions();

            var currencyCodeObservable = _curveControlService.CurrencyCodes
                .Where(currencies => currencies != null);

            var curveGroupObservable = _curveControlService.CurveGroups
                .Where(groups => groups != null);

            var productDefinitionObservable = _curveControlService.ProductDefinitions
                .Where(products => products != null);

            // Currency items are built, then moved to the dispatcher before they are assigned to
            // the view model.
            currencyCodeObservable
                .Select(currencies => currencies.Select(ccy => new CurrencyCodeItem(ccy)).ToList())
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(values => ViewModel.CurrencyCodes = values)
                .AddTo(_disposables);

            // Publish with an immediate Connect subscribes upstream once here; the Connect handle
            // goes into _disposables so disposal stops the shared stream.
            _connectableObservable = ObservePriceCurveDefinitionItems().ObserveOn(_schedulerProvider.Dispatcher).Publish();
            _connectableObservable.Connect().AddTo(_disposables);

            // The full product list is shown at first; UpdateFromSelectedCurveDefinition later
            // narrows it to the selected curve's tenor group.
            productDefinitionObservable
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Select(defs => defs.Select(p => new ProductDefinitionItem(p)).ToList())
                .Subscribe(values => ViewModel.ProductDefinitions = values)
                .AddTo(_disposables);

            // Zip pairs the first value from each of the four streams and Take(1) stops after that
            // pair, so OnLoaded runs once, when all of them have produced data.
            ObservableEx.Zip(_connectableObservable, productDefinitionObservable, currencyCodeObservable, curveGroupObservable)
                .Take(1)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnLoaded())
                .AddTo(_disposables);
        }

        private IObservable<List<PriceCurveDefinitionStatusItem>> ObservePriceCurveDefinitionItems()
        {
            // Only the first non-null user id is used; CombineLatest keeps that id and pairs it
            // with every later list of definitions.
            var currentUserId = _curveControlService.CurrentUser
                .Where(user => user != null)
                .Select(user => user.Id)
                .Take(1);

            // Throws ArgumentNullException if the provider was never assigned, before any
            // subscription is made.
            ArgumentNullException.ThrowIfNull(PriceCurveDefinitionProvider, nameof(PriceCurveDefinitionProvider));

            // Definitions are fetched on the task pool, and null lists are skipped.
            var priceCurveDefinitions = PriceCurveDefinitionProvider.PriceCurveDefinitions(_schedulerProvider.TaskPool)
                .Where(curves => curves != null)
                .Select(curves => curves.ToList());

            // For each subscriber, every new definitions list is turned into status items for the
            // current user. The items are set on the view model on the dispatcher before they are
            // passed on, so the view already holds them when downstream code such as draft
            // matching reacts.
            return Observable.Create<List<PriceCurveDefinitionStatusItem>>(
                obs =>
                {
                    var disposable =
                        priceCurveDefinitions.CombineLatest(currentUserId,
                                (curveDefinitions, userId) => ItemCollectionFactory.CreateCollection(curveDefinitions, userId))
                            .ObserveOn(_schedulerProvider.Dispatcher)
                            .Subscribe(items =>
                            {
                                SetPriceCurveDefinitionItems(items);
                                obs.OnNext(items);
                            });

                    return () => { disposable.Dispose(); };
                });
        }

        private void SetPriceCurveDefinitionItems(IList<PriceCurveDefinitionStatusItem> items)
        {
            // The flag is driven by the section for the length of the block, so the selection
            // handler skips notifications caused by replacing the view.
            using (new UpdateStateContextSection(updating => _isAutoUpdatePriceCurveCombo = updating))
            {
                ViewModel.PriceCurveDefinitions = CollectionViewSource.GetDefaultView(items);
                // Items are grouped by their IsDraftCurrentUser property, which separates the
                // current user's drafts from other items in the list.
                ViewModel.PriceCurveDefinitions.GroupDescriptions.Add(new PropertyGroupDescription("IsDraftCurrentUser"));
            }
        }

        private void OnLoaded()
        {
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        private void OnCreateNewCurve(bool createNewCurve)
        {
            // The editor is cleared first in both branches, which also recreates
            // _changedDisposables before the create branch adds to it.
            ClearEditor();

            if (createNewCurve)
            {
                // Clearing the selection does not trigger a load, because the selection handler
                // skips null values.
                ViewModel.SelectedCurveDefinitionStatus = null;
                ViewModel.PriceCurve.DsxLotSize = DefaultDsxLotSize;

                EnablePropertyChangedAndValidation();

                ViewModel.CurveFieldsEnabled = true;
                ViewModel.IsReadonly = false;
                ViewModel.CanDeleteCurve = false;
                ViewModel.IsDeleteCurve = false;
                // Every optional field starts out unset in a new curve, and any change reported by
                // the unset-fields service marks the curve as changed.
                ResetAndSubscribeUnsetFields().AddTo(_changedDisposables);
            }
            else
            {
                // Leaving create mode clears the unset-fields list and keeps the fields disabled
                // and read-only until a curve is selected.
                ViewModel.UnsetFields.Clear();
                ViewModel.CurveFieldsEnabled = false;
                ViewModel.IsReadonly = true;
            }
        }

        private void ClearEditor()
        {
            // Subscriptions are disposed before the curve is cleared, so handlers wired to the
            // previous curve no longer run while it is being reset.
            ClearCurveEditSubscriptions();
            ClearValidationErrors();
            ClearDraftChanges();
            ClearEditChanges();
            ToolBar.SetShowCancelButton(false);
            ToolBar.SetCanCancelDraft(false);
            Transformer.ClearPriceCurve();
        }

        private void OnSelectedPriceCurveDefinition(PriceCurveDefinitionStatusItem item)
        {
            UpdateFromSelectedCurveDefinition(item);
        }

        /// <summary>
        /// Loads a definition into the editor. A draft owned by the current user cannot be deleted
        /// but can be cancelled, and the toolbar buttons follow that rule.
        /// </summary>
        private void UpdateFromSelectedCurveDefinition(PriceCurveDefinitionStatusItem item)
        {
            ClearCurveEditSubscriptions();
            ClearEditChanges();
            ViewModel.IsDeleteCurve = false;
            ViewModel.CanDeleteCurve = !item.IsDraftCurrentUser;
            ToolBar.SetShowCancelButton(item.IsDraftCurrentUser);
            ToolBar.SetCanCancelDraft(item.IsDraftCurrentUser);
            UpdateToolBar();

            var curveGroups = _curveControlService.CurveGroups
                .Where(cg => cg != null);
            // CombineLatest can emit again whenever the product or group lists change. This flag
            // makes sure change tracking and validation are wired only once per selection, while
            // the transform runs again on every emission.
            var isEditWired = false;

            // Products are narrowed to those with the same PricingTenorGroup as the selected
            // curve's product; for example, a curve whose product has tenor group G lists only the
            // products in group G.
            var productDefinitionEnumerable = _curveControlService.ProductDefinitions
                .Where(p => p != null)
                .Select(p => p.Where(i => i.PricingTenorGroup == item.CurveDefinition.ProductDefinition.PricingTenorGroup));

            if (item.IsDraftCurrentUser)
            {
                // The cancel-draft subscription lives with this selection and is disposed when
                // another curve is selected or the editor is cleared.
                ToolBar.CancelDraft.Subscribe(_ => OnToolBarCancelDraft()).AddTo(_changedDisposables);
            }

            productDefinitionEnumerable
                .CombineLatest(curveGroups, (pd, cg) => new { ProductDefinitions = pd, CurveGroups = cg })
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(o =>
                {
                    ViewModel.ProductDefinitions = o.ProductDefinitions.Select(p => new ProductDefinitionItem(p)).ToList();

                    // The selected definition is copied into the editable curve before draft
                    // changes and read-only state are applied.
                    Transformer.TransformPriceCurve(item.CurveDefinition, o.CurveGroups);

                    SetDraftChangesIfDraftCurveUpdate(item);

                    // A draft belonging to another user or an active curve pending approval is
                    // shown read-only and never gets change tracking.
                    ViewModel.IsReadonly =
                        item.IsDraftOtherUser || item.IsActivePendingApproval;

                    if (!ViewModel.IsReadonly && !isEditWired)
                    {
                        isEditWired = true;
                        EditChangesService.ObserveChanged(item.CurveDefinition, ViewModel.EditChanges).Subscribe(_ => OnChanged())
                            .AddTo(_changedDisposables);

                        EnablePropertyChangedAndValidation();
                    }

                    ViewModel.IsDraftSelected = item.IsDraft;
                    ViewModel.CurveFieldsEnabled = true;
                }).AddTo(_changedDisposables);
        }

        private void SetDraftChangesIfDraftCurveUpdate(PriceCurveDefinitionStatusItem item)
        {
            // Looks in the current snapshot for the first definition whose PendingCurveId equals
            // this item's Id. If none is found, the draft changes and any saved copy are cleared;
            // otherwise the draft changes service builds them from that definition.
            var result = _curveControlService.GetPriceCurveDefinitionsSnapshot()
                .FirstOrDefault(curve => curve.PendingCurveId == item.Id);

            if (result == null)
            {
                ClearDraftChanges();
                return;
            }

            DraftChangesService.UpdateDraftCurveChanges(result);
        }

        private void EnablePropertyChangedAndValidation()
        {
            // Group lists are moved to the dispatcher and combined with the curve's product
            // selection, so every product change, with the latest groups, reruns the product
            // transform.
            var curveGroups = _curveControlService.CurveGroups
                .Where(groups => groups != null)
                .ObserveOn(_schedulerProvider.Dispatcher);

            var productDefinition = ViewModel.PriceCurve.ObservePropertyChanged(vm => vm.ProductDefinition)
                .Where(vm => vm.ProductDefinition != null)
                .Select(vm => vm.ProductDefinition.ProductDefinition);

            curveGroups.CombineLatest(productDefinition, (cg, pd) => new { CurveGroups = cg, ProductDefinition = pd })
                .Subscribe(o => { Transformer.TransformProduct(o.ProductDefinition, o.CurveGroups); })
                .AddTo(_changedDisposables);

            OptionalFieldsService.SubscribeOptionalFieldChecks().AddTo(_changedDisposables);

            // An error is logged, and by Rx rules it also ends this validation subscription for
            // the current curve.
            ValidationService.ObserveValidation().Subscribe(OnValidation, ex =>
            {
                _log.Error("Error validating Curve : " + ex.Message);
            }).AddTo(_changedDisposables);

            // The delete toggle is watched only if deletion was allowed when this method ran.
            if (ViewModel.CanDeleteCurve)
            {
                ViewModel.ObservePropertyChanged(vm => vm.IsDeleteCurve).Select(vm => vm.IsDeleteCurve)
                    .Subscribe(OnIsDeleteCurve)
                    .AddTo(_changedDisposables);
            }
        }

        private void OnIsDeleteCurve(bool value)
        {
            // Turning on delete mode disables field editing; turning it off enables it again.
            ViewModel.CurveFieldsEnabled = !value;
            UpdateToolBar();
        }

        private void OnChanged()
        {
            // HasChanged follows the edit list: it is true when at least one field differs from
            // the definition.
            ViewModel.HasChanged = ViewModel.EditChanges.Count > 0;
            UpdateToolBar();
        }

        private void OnValidation(string propertyName)
        {
            // Raising ErrorsChanged for the property makes the view re-query its errors before the
            // toolbar is recalculated.
            ViewModel.PriceCurve.InvokeErrorsChanged(propertyName);
            UpdateToolBar();
        }

        private void UpdateToolBar()
        {
            // Works out the toolbar state. Example: HasChanged true, no errors, one unset field,
            // no delete gives undo on, update off, and curve action selection blocked. Delete mode
            // enables update and action selection even when there are errors.
            var canUndoChanges = ViewModel.HasChanged || ViewModel.PriceCurve.HasErrors || ViewModel.IsDeleteCurve;
            var hasPendingEdits = (ViewModel.HasChanged || ViewModel.PriceCurve.HasErrors);
            ViewModel.CanSelectCurveAction = ViewModel.IsDeleteCurve || !hasPendingEdits;
            ToolBar.SetCanUndoChanges(canUndoChanges);

            var canUpdateCurve = ((ViewModel.HasChanged && !ViewModel.PriceCurve.HasErrors
                && ViewModel.UnsetFields.Count == 0) || ViewModel.IsDeleteCurve);

            ToolBar.SetCanUpdate(canUpdateCurve);
        }

        private void OnUndoChanges()
        {
            // Subscriptions and errors are cleared first, so rewiring below starts from a clean
            // state.
            ClearCurveEditSubscriptions();
            ClearValidationErrors();
            ViewModel.HasChanged = false;
            ToolBar.SetCanUndoChanges(false);
            ToolBar.SetCanUpdate(false);

            if (ViewModel.IsCreateNewCurve)
            {
                // In create mode the curve is reset to blank with the default lot size, then
                // validation and unset-field tracking are wired again.
                Transformer.ClearPriceCurve();
                ViewModel.PriceCurve.DsxLotSize = DefaultDsxLotSize;

                EnablePropertyChangedAndValidation();
                ResetAndSubscribeUnsetFields().AddTo(_changedDisposables);
            }
            else
            {
                // In edit mode the delete flags are reset and the selection is reloaded, which
                // sets CanDeleteCurve again; with no selection it stays false.
                ViewModel.IsDeleteCurve = false;
                ViewModel.CanDeleteCurve = false;
                if (ViewModel.SelectedCurveDefinitionStatus != null)
                {
                    UpdateFromSelectedCurveDefinition(ViewModel.SelectedCurveDefinitionStatus);
                }
            }

            // The toolbar is recalculated from the reset state at the end.
            UpdateToolBar();
        }

        private IDisposable ResetAndSubscribeUnsetFields()
        {
            // The unset-fields list is filled again from the provider; the caller owns the
            // returned subscription and adds it to _changedDisposables.
            ViewModel.UnsetFields = new ObservableCollection<string>(UnsetFieldsProvider.UnsetFields);

            return UnsetFieldsService.ObserveUnsetFields().Subscribe(_ =>
            {
                ViewModel.HasChanged = true;
                UpdateToolBar();
            });
        }

        private void OnToolBarUpdate()
        {
            // A Name change asks for confirmation first, unless the curve is being deleted, in
            // which case the request goes straight through.
            if (!ViewModel.IsDeleteCurve && ViewModel.EditChanges.Contains("Name"))
            {
                ViewModel.MessageDialogPrompt.ShowDialog = true;
            }
            else
            {
                UpdateManualCurve();
            }
        }

        private void UpdateManualCurve()
        {
            // The editor is locked while the request runs; the error handler unlocks it.
            ViewModel.MessageDialogPrompt.ShowDialog = false;
            ViewModel.IsBusy = true;
            ViewModel.BusyText = "Updating Curve Definition...";
            ViewModel.IsReadonly = true;
            ViewModel.CurveFieldsEnabled = false;
            _log.Info($"Updating Price Curve : {ViewModel.PriceCurve.Name},  IsNew [{ViewModel.IsCreateNewCurve}] ");

            // Exceptions thrown while the request is being built, such as the missing-selection
            // check, go to the same error handler as failures that arrive asynchronously.
            try
            {
                _serverUpdateDisposable.Disposable =
                    ManualPriceCurveUpdate().Subscribe(OnManualPriceCurveUpdateCompleted, OnManualPriceCurveError);
            }
            catch (Exception ex)
            {
                OnManualPriceCurveError(ex);
            }
        }

        private IObservable<AdminApiActionCompleted> ManualPriceCurveUpdate()
        {
            // Editing requires a selected definition; this throws to the caller's catch block when
            // none is selected.
            if (!ViewModel.IsCreateNewCurve && ViewModel.SelectedCurveDefinitionStatus == null)
            {
                throw new InvalidOperationException("Missing SelectedPriceCurveDefinition");
            }

            // Draft matching subscribes before the request is sent. Because the published stream
            // only forwards later values, the updated list that arrives after the save can be used
            // to reselect the resulting draft.
            _draftCurveItemMatching.Disposable = MatchingDraftObservable()
                .Subscribe(item => ViewModel.SelectedCurveDefinitionStatus = item);

            // Create takes priority over delete, and delete takes priority over a plain update.
            if (ViewModel.IsCreateNewCurve)
            {
                return CurveUpdateService.CreatePriceCurveDefinition(_schedulerProvider.TaskPool);
            }

            if (ViewModel.IsDeleteCurve)
            {
                return CurveDeletionService.DeleteCurve(ViewModel.SelectedCurveDefinitionStatus.Id,
                    CurveType,
                    _schedulerProvider.TaskPool);
            }

            return CurveUpdateService.UpdatePriceCurveDefinition(_schedulerProvider.TaskPool);
        }

        /// <summary>
        /// Picks the draft match for the save: a new curve is matched by name, an active curve or
        /// an existing draft by the selected Id.
        /// </summary>
        private IObservable<PriceCurveDefinitionStatusItem> MatchingDraftObservable()
        {
            if (ViewModel.IsCreateNewCurve)
            {
                return DraftCurveItemMatchingService.NewCurveMatchingDraftItem(
                    _connectableObservable,
                    ViewModel.PriceCurve.Name);
            }

            if (!ViewModel.IsDraftSelected)
            {
                return DraftCurveItemMatchingService.ActiveCurveMatchingDraftItem(
                    _connectableObservable,
                    ViewModel.SelectedCurveDefinitionStatus.Id);
            }

            return DraftCurveItemMatchingService.ExistingDraftMatchingDraftItem(
                _connectableObservable,
                ViewModel.SelectedCurveDefinitionStatus.Id);
        }

        private void OnManualPriceCurveUpdateCompleted(AdminApiActionCompleted actionCompleted)
        {
            // Edit state is reset before the result is reported, whether or not the request
            // completed with warnings.
            ResetFromManualCurveUpdateCompleted();
            ViewModel.IsBusy = false;

            // A clean completion gives a popup; a completion with warnings logs them and shows an
            // error dialog instead.
            if (!actionCompleted.CompletedWithWarnings)
            {
                _log.Info($"Price Curve Update Completed : {ViewModel.PriceCurve.Name}");

                var message = ViewModel.IsCreateNewCurve ? "Price Curve Definition Created" : "Price Curve Definition Updated";
                PopupNotificationService.SendPopupNotification(message, null);

                return;
            }

            _log.Warn($"Price Curve Update Completed with Warnings : {ViewModel.PriceCurve.Name}" + $" - {actionCompleted.WarningMessage}");

            ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
                    "Price Curve Update Completed with Warnings",
                    actionCompleted.WarningMessage,
                    true));
        }

        private void ResetFromManualCurveUpdateCompleted()
        {
            // The flag keeps the IsCreateNewCurve handler from clearing the editor when create
            // mode is switched off here.
            using (new UpdateStateContextSection(updating => _isAutoUpdateCreateNewCurve = updating))
            {
                ClearCurveEditSubscriptions();

                if (ViewModel.IsCreateNewCurve)
                {
                    ViewModel.IsCreateNewCurve = false;
                }

                ViewModel.HasChanged = false;
                ViewModel.CanSelectCurveAction = true;
                ToolBar.SetCanUndoChanges(false);
                ToolBar.SetCanUpdate(false);
            }
        }

        private void OnManualPriceCurveError(Exception error)
        {
            // The failure is logged and shown, then editing is enabled again so the user can
            // correct the curve and retry.
            _log.Warn($"Price Curve Update Failed : {ViewModel.PriceCurve.Name}" + $" - {error.Message}");

            ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
                    "Price Curve Update Failed",
                    error.Message,
                    true));

            ViewModel.IsReadonly = false;
            ViewModel.CurveFieldsEnabled = true;
            ViewModel.IsBusy = false;
        }

        private void OnToolBarCancelDraft()
        {
            // The current draft changes are saved and then emptied while the prompt is open, and
            // the toolbar actions are disabled.
            ViewModel.CurveFieldsEnabled = false;
            ClearAndStoreDraftChanges();
            ToolBar.SetCanUndoChanges(false);
            ToolBar.SetCanUpdate(false);
            ViewModel.CancelDraftDialogPrompt.ShowDialog = true;
        }

        private void OnCancelDraftCurveNo()
        {
            // No hides the prompt, re-enables the fields, puts back the saved draft changes and
            // recalculates the toolbar.
            ViewModel.CancelDraftDialogPrompt.ShowDialog = false;
            ViewModel.CurveFieldsEnabled = true;
            RestoreDraftChanges();
            UpdateToolBar();
        }

        private void OnCancelDraftCurveYes()
        {
            ViewModel.CancelDraftDialogPrompt.ShowDialog = false;
            ViewModel.IsBusy = true;
            ViewModel.BusyText = "Cancelling Draft Curve...";
            _log.Info($"Cancelling Draft Curve : {ViewModel.PriceCurve.Name},  IsNew [{ViewModel.IsCreateNewCurve}] ");

            // Exceptions raised while the cancel request is being built are passed to
            // OnManualPriceCurveError.
            try
            {
                _serverUpdateDisposable.Disposable =
                    CancelDraftCurveUpdate().Subscribe(OnDraftCurveCancellationCompleted, OnDraftCurveCancellationError);
            }
            catch (Exception ex)
            {
                OnManualPriceCurveError(ex);
            }
        }

        private IObservable<AdminApiActionCompleted> CancelDraftCurveUpdate()
        {
            // Uses the selected item's Id. This path is wired only when an own draft is selected,
            // so a selection is present.
            return CurveDeletionService.CancelCurve(ViewModel.SelectedCurveDefinitionStatus.Id,
                CurveType,
                _schedulerProvider.TaskPool);
        }

        private void OnDraftCurveCancellationCompleted(AdminApiActionCompleted actionCompleted)
        {
            // Busy ends and edit state is reset before the result is reported.
            ViewModel.IsBusy = false;
            ResetFromManualCurveUpdateCompleted();

            if (!actionCompleted.CompletedWithWarnings)
            {
                _log.Info($"Draft Curve Deletion Completed : {ViewModel.PriceCurve.Name}");
                PopupNotificationService.SendPopupNotification($"Draft {ViewModel.PriceCurve.Name}", "Deleted");
            }
            else
            {
                _log.Warn($"Draft Curve Deletion Completed Completed with Warnings : {ViewModel.PriceCurve.Name}" +
                               $" - {actionCompleted.WarningMessage}");

                ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
                    "Draft Curve Deletion Completed Completed with Warnings",
                    actionCompleted.WarningMessage,
                    true));
            }

            // The editor is cleared and the selection set to null; the selection handler ignores
            // null, so nothing is reloaded.
            ClearEditor();
            ViewModel.SelectedCurveDefinitionStatus = null;
        }

        private void OnDraftCurveCancellationError(Exception error)
        {
            _log.Warn($"Price Curve Update Failed : {ViewModel.PriceCurve.Name}" + $" - {error.Message}");

            ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
                    "Price Curve Update Failed",
                    error.Message,
                    true));

            // On failure the draft changes saved before the prompt are put back and editing is
            // enabled again.
            RestoreDraftChanges();
            ViewModel.IsReadonly = false;
            ViewModel.CurveFieldsEnabled = true;
            ViewModel.IsBusy = false;
        }

        private void ClearAndStoreDraftChanges()
        {
            // The current dictionary is kept for later restore, and the view model gets a new
            // empty one.
            _draftChangesRestore = ViewModel.DraftChanges;
            ViewModel.DraftChanges = new Dictionary<string, object>();
        }

        private void RestoreDraftChanges()
        {
            ViewModel.DraftChanges = _draftChangesRestore;
        }

        private void ClearDraftChanges()
        {
            ViewModel.DraftChanges = new Dictionary<string, object>();
            // Forgets any saved copy as well, so a draft saved for a previous curve cannot be
            // restored onto a different one.
            _draftChangesRestore = null;
        }

        private void ClearEditChanges()
        {
            ViewModel.EditChanges = new ObservableCollection<string>();
        }

        private void ClearValidationErrors()
        {
            // Keys are copied before clearing so ErrorsChanged can be raised for each property
            // after the dictionary is empty, letting the view see that those properties have no
            // errors.
            var keys = ViewModel.PriceCurve.Errors.Keys.ToList();
            ViewModel.PriceCurve.Errors.Clear();

            foreach (var key in keys)
            {
                ViewModel.PriceCurve.InvokeErrorsChanged(key);
            }
        }

        private void ClearCurveEditSubscriptions()
        {
            // The null check covers the first call, when no per-curve container exists yet; a new
            // container is always left in place for later AddTo calls.
            _changedDisposables?.Dispose();
            _changedDisposables = new CompositeDisposable();
        }

        public void Dispose()
        {
            // The finalizer is suppressed first, since the managed subscriptions are released
            // here.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // if already disposed return from the method
            if (_disposed)
            {
                // Repeat calls do nothing once the flag is set.
                return;
            }

            if (disposing)
            {
                // All subscription containers are disposed, including the shared stream connection
                // and any request still in progress.
                _disposables.Dispose();
                _changedDisposables?.Dispose();
                _serverUpdateDisposable.Dispose();
                _draftCurveItemMatching.Dispose();
            }

            _disposed = true;
        }
    }
}
