/*
 * Drives an FX curve editor screen. It loads market-data-feed curve definitions and currency codes
 * from the curve control service. The user either picks an existing definition or starts a new
 * curve, and the controller watches the edited curve for changes, validation errors and a missing
 * currency pair before sending a create or update request through the update service. Long-lived
 * subscriptions made by Initialize live in _disposables. Per-curve subscriptions live in
 * _changedDisposables, which is rebuilt whenever the selection, create mode, undo or a successful
 * update changes the curve. UpdateToolBar recomputes the edit, undo and update flags after each
 * relevant change.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Data;
using System.Reactive.Disposables;
using Jalrenor.DataContracts;
using System.Reactive;
using System.Collections.Generic;
using Jalrenor.ServiceContracts;
using ILogger = Jalrenor.ServiceContracts.ILogger;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using DynamicData;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers
{
    /// <summary>
    /// Sealed disposable controller with a finalizer; Initialize only runs through the view model's
    /// InitializeCommand, not from the constructor.
    /// </summary>
    internal sealed class FxCurveEditorController : IFxCurveEditorController, IDisposable
    {
        private readonly ICurrencyEditorController _currencyEditor;
        private readonly ICurveControlService _curveControlService;
        private readonly IFxCurveEditorToolBarService _toolBar;
        private readonly IFxCurveUpdateService _fxCurveUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        /// <summary>
        /// Period count given to a new curve and used as the change baseline when no definition is
        /// selected.
        /// </summary>
        private const int DefaultPeriodCount = 3;
        /// <summary>
        /// Currency entries whose Code equals this exact string are dropped from every currency
        /// list by IsValidCurrencyCode.
        /// </summary>
        private const string NonCcyCode = "XXX";

        /// <summary>
        /// Holds the subscriptions made once by Initialize and PopulateCombos; they live until the
        /// controller is disposed.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Assigning a new request subscription disposes the previous one, so only the latest
        /// server update stays observed.
        /// </summary>
        private readonly SerialDisposable _serverUpdateDisposable = new SerialDisposable();
        /// <summary>
        /// Subscriptions tied to the curve currently being edited; null until
        /// ClearCurveEditSubscriptions first runs, so every path calls that before adding to it.
        /// </summary>
        private CompositeDisposable _changedDisposables;
        /// <summary>
        /// Makes repeated InitializeCommand executions harmless; set only after all subscriptions
        /// are in place.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Set through the callback given to UpdateStateContextSection while the controller itself
        /// changes view model state; the IsCreateNewCurve and FxCurveDefinitionItem handlers skip
        /// changes made during that span.
        /// </summary>
        private bool _isAutoUpdate;
        private bool _disposed;

        public FxCurveEditorController(ICurrencyEditorController currencyEditor,
                                       ICurveControlService curveControlService,
                                       IFxCurveEditorToolBarService toolBar,
                                       IFxCurveUpdateService fxCurveUpdateService,
                                       ISchedulerProvider schedulerProvider,
                                       ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType());
            _currencyEditor = currencyEditor;
            _curveControlService = curveControlService;
            _toolBar = toolBar;
            _fxCurveUpdateService = fxCurveUpdateService;
            _schedulerProvider = schedulerProvider;

            ViewModel.CurrencyEditor = currencyEditor.ViewModel;
            ViewModel.InitializeCommand = new DelegateCommand(Initialize);
            // The command can run only while CanAddCurrency is true; OnCreateNewCurve changes that
            // flag and then raises RaiseCanExecuteChanged.
            ViewModel.ShowCurrencyEditorCommand = new DelegateCommand(OnShowCurrencyEditorCommand, () => ViewModel.CanAddCurrency);
        }

        /// <summary>
        /// Finalizer path only marks the object disposed; managed subscriptions are released only
        /// through Dispose().
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~FxCurveEditorController()
        {
            Dispose(false);
        }

        public FxCurveEditorViewModel ViewModel { get; }  = new FxCurveEditorViewModel();

        /// <summary>
        /// Injected properties are filled after construction, so they are only used from handlers
        /// that run after Initialize.
        /// </summary>
        [Inject]
        public IFxCurveDefinitionItemCollectionFactory ItemCollectionFactory { get; set; }

        [Inject]
        public IFxCurveTransformer FxCurveTransformer { get; set; }

        [Inject]
        public IFxCurveChangedService FxCurveChangedService { get; set; }

        [Inject]
        public IFxCurveNameService FxCurveNameService { get; set; }

        [Inject]
        public IValidationService<FxCurveViewModel> ValidationService { get; set; }

        [Inject]
        public ICurrencyPairRequiredService CurrencyPairRequiredService { get; set; }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; }

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialog { get; set; }

        private void Initialize()
        {
            if (_initialized) { return; }

            // Busy state stays on until the first definition list and the first currency list have
            // both arrived (see OnLoaded).
            ViewModel.BusyText = "Loading...";
            ViewModel.IsBusy = true;

            // A user toggle of create mode resets the curve; programmatic toggles made under
            // _isAutoUpdate are ignored.
            ViewModel.ObservePropertyChanged(vm => vm.IsCreateNewCurve)
                     .Where(_ => !_isAutoUpdate)
                     .Subscribe(vm => OnCreateNewCurve(vm.IsCreateNewCurve))
                     .AddTo(_disposables);

            // A null selection is ignored, which covers OnCreateNewCurve clearing the selection
            // when entering create mode.
            ViewModel.ObservePropertyChanged(vm => vm.FxCurveDefinitionItem)
                     .Where(vm => !_isAutoUpdate && vm.FxCurveDefinitionItem != null)
                     .Select(vm => vm.FxCurveDefinitionItem)
                     .Subscribe(OnFxCurveDefinitionItem)
                     .AddTo(_disposables);

            PopulateCombos();

            _toolBar.UndoChanges
                .Subscribe(_ => OnUndoChanges())
                .AddTo(_disposables);

            _toolBar.Update
                .Subscribe(_ => OnToolBarUpdate())
                .AddTo(_disposables);

            // Hiding the currency editor can re-enable undo and update, so the toolbar is
            // recomputed at that point.
            ViewModel.CurrencyEditor.ObservePropertyChanged(e => e.IsVisible)
                     .Where(e => e.IsVisible == false)
                     .Subscribe(_ => UpdateToolBar())
                     .AddTo(_disposables);

            _initialized = true;
        }

        private void PopulateCombos()
        {
            // Only the first non-null user id is used; later user changes do not rebuild the
            // definition list.
            var userId = _curveControlService.CurrentUser
                                .Where(user => user != null)
                                .Select(user => user.Id)
                                .Take(1);

            // Each emitted definition list is reduced to definitions flagged IsMarketDataFeed.
            var fxCurveDefinitions = _curveControlService.FxCurveDefinitions
                                            .Where(fx => fx != null)
                                            .Select(fxDefinitions => fxDefinitions
                                                                    .Where(fx => fx.IsMarketDataFeed)
                                                                    .ToList());

            var currencyCodes = _curveControlService.CurrencyCodes
                                        .Where(currencies => currencies != null)
                                        .Select(currencies => currencies
                                                            .Where(IsValidCurrencyCode)
                                                            .ToList());

            // CombineLatest emits only once both a definition list and the user id exist, then
            // again on every new definition list; results are marshalled to the dispatcher because
            // they feed bound collections.
            fxCurveDefinitions.CombineLatest(userId, GetCurveDefinitionItems)
                              .ObserveOn(_schedulerProvider.Dispatcher)
                              .Subscribe(SetFxCurveDefinitionItems).AddTo(_disposables);

            // Every currency list emission rebuilds both combos, keeping the currency editor's
            // current CurrencyCode at the top.
            currencyCodes.ObserveOn(_schedulerProvider.Dispatcher)
                         .Subscribe(codes => SetCurrencyItems(codes, ViewModel.CurrencyEditor.CurrencyCode))
                         .AddTo(_disposables);

            // Zip pairs the first definition list with the first currency list, and Take(1) clears
            // the busy state exactly once.
            fxCurveDefinitions.Zip(currencyCodes)
                    .Take(1)
                    .ObserveOn(_schedulerProvider.Dispatcher)
                    .Subscribe(_ => OnLoaded())
                    .AddTo(_disposables);

            _curveControlService.SubscribeCurrencyCodes();
        }

        private List<FxCurveDefinitionStatusItem> GetCurveDefinitionItems(IList<FxCurveDefinition> fxCurveDefinitions, int userId)
        {
            return ItemCollectionFactory.CreateCollection(fxCurveDefinitions, userId);
        }

        private void SetFxCurveDefinitionItems(IEnumerable<FxCurveDefinitionStatusItem> items)
        {
            // Each list is wrapped in its default collection view and grouped by the items'
            // IsDraftCurrentUser property.
            ViewModel.FxCurveDefinitions = CollectionViewSource.GetDefaultView(items);
            ViewModel.FxCurveDefinitions.GroupDescriptions.Add(new PropertyGroupDescription("IsDraftCurrentUser"));
        }
        
        /// <summary>
        /// Example: codes [A, B] with newCurrency N gives [N(true), A(false), B(false)]; with
        /// newCurrency null it gives [A, B]. Base and quote combos share the same list instance.
        /// </summary>
        private void SetCurrencyItems(IList<CurrencyCode> currencyCodes, CurrencyCode newCurrency)
        {
            var items = currencyCodes.Select(c => new CurrencyCodeItem(c, false)).ToList();

            if (newCurrency != null)
            {
                items.Insert(0, new CurrencyCodeItem(newCurrency, true));
            }

            ViewModel.BaseCurrencyCodes = items;
            ViewModel.QuoteCurrencyCodes = items;
        }

        private void OnLoaded()
        {
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }

        /// <summary>
        /// Old curve subscriptions are disposed first so they do not react while the curve and its
        /// errors are cleared.
        /// </summary>
        private void OnCreateNewCurve(bool createNewCurve)
        {
            ClearCurveEditSubscriptions();

            FxCurveTransformer.ClearFxCurve(ViewModel.FxCurve);

            ValidationService.ClearErrors(ViewModel.FxCurve);

            if (createNewCurve)
            {
                // Deselecting here does not trigger OnFxCurveDefinitionItem because that handler
                // filters out null.
                ViewModel.FxCurveDefinitionItem = null;

                // Sets the default period and attaches the change, name, validation, currency-pair
                // and new-currency observers.
                CreateNewCurveObservables();

                ViewModel.CurveFieldsEnabled = true;
                ViewModel.CanAddCurrency = true;
            }
            else
            {
                // Leaving create mode keeps no curve subscriptions (they were cleared above),
                // disables editing and clears HasChanged, so the toolbar falls back to its idle
                // state.
                ViewModel.CurrencyPairRequired = false;
                ViewModel.CurveFieldsEnabled = false;
                ViewModel.CanAddCurrency = false;
                ViewModel.HasChanged = false;
                UpdateToolBar();
            }

            // CanAddCurrency may have changed, so the command's executable state is re-queried.
            ViewModel.ShowCurrencyEditorCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Loads the selected definition into the view model, then watches validation and changes
        /// against that definition. Name and currency-pair observers are attached only for new
        /// curves, not here.
        /// </summary>
        private void OnFxCurveDefinitionItem(FxCurveDefinitionStatusItem item)
        {
            ClearCurveEditSubscriptions();

            FxCurveTransformer.TransformFxCurve(ViewModel, item.CurveDefinition);

            ValidationService.ClearErrors(ViewModel.FxCurve);

            ObserveValidation().AddTo(_changedDisposables);

            ObserveChanged().AddTo(_changedDisposables);
            
            ViewModel.IsDraftSelected = item.IsDraft;

            ViewModel.CurveFieldsEnabled = true;
        }


        private void OnShowCurrencyEditorCommand()
        {
            ViewModel.CurrencyEditor.IsVisible = true;
            UpdateToolBar();
        }

        /// <summary>
        /// The watermark flag starts true, and then each value from the required service replaces
        /// it and refreshes the toolbar; the caller owns the returned subscription.
        /// </summary>
        private IDisposable ResetCurrencyPairRequired()
        {
            // only show the currency pair required watermark until the first edit
            // after that, the watermark is toggled based on the currency pair required service
            ViewModel.CurrencyPairRequired = true;

            return CurrencyPairRequiredService.ObserveCurrencyPairRequired(ViewModel.FxCurve)
                                              .Subscribe((bool value) =>
                                              {
                                                    ViewModel.CurrencyPairRequired = value;
                                                    UpdateToolBar();
                                              });
        }

        /// <summary>
        /// Each validation result refreshes the toolbar; an error is logged and, under the Rx
        /// contract, ends this subscription.
        /// </summary>
        private IDisposable ObserveValidation()
        {
            return ValidationService.ObserveValidation(ViewModel.FxCurve).Subscribe(_ => UpdateToolBar(),
                                                                                    ex => _log.Error($"Error validating Fx Curve : {ex.Message}"));
        }

        /// <summary>
        /// Used only for new curves: the curve's Name follows whatever the name service derives
        /// from the chosen currencies.
        /// </summary>
        private IDisposable ObserveFxCurveName()
        {
            return FxCurveNameService.ObserveCurrencies(ViewModel.FxCurve).Subscribe((string name) => { ViewModel.FxCurve.Name = name; });
        }

        /// <summary>
        /// The baseline comes from the selected definition. For a new curve no item is selected, so
        /// both currency ids are null and the period falls back to 3.
        /// </summary>
        private IDisposable ObserveChanged()
        {
            var baseCurrencyId = ViewModel.FxCurveDefinitionItem?.CurveDefinition.BaseCurrencyId;
            var quoteCurrencyId = ViewModel.FxCurveDefinitionItem?.CurveDefinition.QuoteCurrencyId;
            var period = ViewModel.FxCurveDefinitionItem?.CurveDefinition.PeriodCount ?? DefaultPeriodCount;

            return FxCurveChangedService.ObserveChanged(ViewModel.FxCurve, baseCurrencyId, quoteCurrencyId, period)
                                        .Subscribe((bool changed) =>
                                        {
                                            ViewModel.HasChanged = changed;
                                            UpdateToolBar();
                                        });
        }

        /// <summary>
        /// Each change to the currency editor's CurrencyCode rebuilds the combos with that code
        /// placed first.
        /// </summary>
        private IDisposable ObserveNewCurrency()
        {
            return ViewModel.CurrencyEditor.ObservePropertyChanged(vm => vm.CurrencyCode)
                .Select(vm => vm.CurrencyCode)
                    .Subscribe(ApplyCurrency);
        }

        /// <summary>
        /// The whole undo runs with _isAutoUpdate set, so the property handlers from Initialize
        /// skip anything changed here.
        /// </summary>
        private void OnUndoChanges()
        {
            using (new UpdateStateContextSection(updating => _isAutoUpdate = updating))
            {
                ClearCurveEditSubscriptions();

                ValidationService.ClearErrors(ViewModel.FxCurve);

                ViewModel.HasChanged = false;

                // There are three outcomes: a new curve restarts from a blank curve with defaults,
                // an existing selection is reloaded from its stored definition, and with nothing
                // selected editing is disabled.
                if (ViewModel.IsCreateNewCurve)
                {
                    FxCurveTransformer.ClearFxCurve(ViewModel.FxCurve);
                    ClearCurrencyCode();
                    CreateNewCurveObservables();
                    ViewModel.CurveFieldsEnabled = true;
                }
                else if (ViewModel.FxCurveDefinitionItem != null)
                {
                    // Reloading from the stored definition discards the user's edits before the
                    // change and validation observers are reattached.
                    FxCurveTransformer.TransformFxCurve(ViewModel, ViewModel.FxCurveDefinitionItem.CurveDefinition);

                    ObserveChanged().AddTo(_changedDisposables);

                    ObserveValidation().AddTo(_changedDisposables);

                    ViewModel.CurveFieldsEnabled = true;
                }
                else
                {
                    ViewModel.CurveFieldsEnabled = false;
                }
                
                UpdateToolBar();
            }
        }

        /// <summary>
        /// Busy is set before the request is built, and a synchronous exception while building or
        /// subscribing is handled the same way as an asynchronous failure.
        /// </summary>
        private void OnToolBarUpdate()
        {
            ViewModel.IsBusy = true;

            _log.Info($"Updating Manual Price Curve : {ViewModel.FxCurve.Name},  IsNew [{ViewModel.IsCreateNewCurve}] ");

            try
            {
                _serverUpdateDisposable.Disposable = FxCurveUpdate()
                                           .Subscribe(OnFxCurveUpdateCompleted, OnFxCurveError);
            }
            catch (Exception e)
            {
                OnFxCurveError(e);
            }
        }

        /// <summary>
        /// IsCreateNewCurve is captured before ResetAfterFxCurveUpdate sets it to false, so the
        /// popup still reports creation versus update correctly.
        /// </summary>
        private void OnFxCurveUpdateCompleted(AdminApiActionCompleted actionCompleted)
        {
            var isNewCurve = ViewModel.IsCreateNewCurve;

            ResetAfterFxCurveUpdate();

            ViewModel.IsBusy = false;

            if (!actionCompleted.CompletedWithWarnings)
            {
                _log.Info($"Fx Curve Update Completed : {ViewModel.FxCurve.Name}");
                var message = isNewCurve ? "Manual Curve Definition Created" : "Manual Curve Definition Updated";
                PopupNotificationService.SendPopupNotification(message, null);
                return;
            }

            _log.Warn($"Fx Curve Update Completed with Warnings : {ViewModel.FxCurve.Name} - message");
            ErrorMessageDialog.ShowDialog(new ErrorMessageDialogArgs("Fx Curve Update Completed with Warnings", actionCompleted.WarningMessage, true));
        }

        /// <summary>
        /// After a successful save, editing stops. Create mode is switched off under _isAutoUpdate
        /// so OnCreateNewCurve does not run and clear the saved curve.
        /// </summary>
        private void ResetAfterFxCurveUpdate()
        {
            ClearCurveEditSubscriptions();

            if (ViewModel.IsCreateNewCurve)
            {
                using (new UpdateStateContextSection(updating => _isAutoUpdate = updating)) { ViewModel.IsCreateNewCurve = false; }
            }

            ViewModel.HasChanged = false;

            ViewModel.CurveFieldsEnabled = false;

            UpdateToolBar();
        }

        /// <summary>
        /// A new curve is created from the currency editor's code. Otherwise the selected item's Id
        /// is used, so an item must be selected when not in create mode.
        /// </summary>
        private IObservable<AdminApiActionCompleted> FxCurveUpdate()
        {
            return ViewModel.IsCreateNewCurve ?
                _fxCurveUpdateService.CreateFxCurveDefinition(ViewModel.FxCurve, ViewModel.CurrencyEditor.CurrencyCode, _schedulerProvider.TaskPool) :
                _fxCurveUpdateService.UpdateFxCurveDefinition(ViewModel.FxCurve, ViewModel.FxCurveDefinitionItem.Id, _schedulerProvider.TaskPool);
        }

        /// <summary>
        /// The curve, its edits and its subscriptions are kept, and fields are re-enabled so the
        /// user can correct them and retry.
        /// </summary>
        private void OnFxCurveError(Exception error)
        {
            _log.Warn($"Manual Price Curve Update Failed : {ViewModel.FxCurve.Name} - {error.Message}");
            ErrorMessageDialog.ShowDialog(new ErrorMessageDialogArgs("Manual Price Curve Update Failed", error.Message, true));
            ViewModel.CurveFieldsEnabled = true;
            ViewModel.IsBusy = false;
        }

        private void ApplyCurrency(CurrencyCode currencyCode)
        {
            // A null snapshot yields an empty list. Null entries are removed before
            // IsValidCurrencyCode reads their Code.
            var currencyCodes = _curveControlService.GetCurrencyCodesSnapshot()?.Where(c => c != null)
                                                                                .Where(IsValidCurrencyCode)
                                                                                .ToList() ?? new List<CurrencyCode>();

            SetCurrencyItems(currencyCodes, currencyCode);
        }

        /// <summary>
        /// Clears both editor fields, then rebuilds the combos without a leading new currency.
        /// </summary>
        private void ClearCurrencyCode()
        {
            ViewModel.CurrencyEditor.CurrencyCode = null;
            ViewModel.CurrencyEditor.Currency = null;
            ApplyCurrency(null);
        }

        /// <summary>
        /// Example: HasChanged true, no errors, pair not required and editor hidden enables both
        /// undo and update. With the editor visible, both are disabled while IsInEdit stays true.
        /// </summary>
        private void UpdateToolBar()
        {
            ViewModel.IsInEdit = (ViewModel.HasChanged || ViewModel.FxCurve.HasErrors || ViewModel.CurrencyEditor.IsVisible);

            var canUndo = !ViewModel.CurrencyEditor.IsVisible && (ViewModel.HasChanged || ViewModel.FxCurve.HasErrors);
            _toolBar.SetCanUndoChanges(canUndo);

            var canUpdate = ViewModel.HasChanged && !ViewModel.FxCurve.HasErrors && !ViewModel.CurrencyPairRequired && !ViewModel.CurrencyEditor.IsVisible;
            _toolBar.SetCanUpdate(canUpdate);
        }

        private static bool IsValidCurrencyCode(CurrencyCode ccy)
        {
            // The comparison is case-sensitive, so only an exact match with NonCcyCode is
            // rejected.
            return !ccy.Code.Equals(NonCcyCode, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// The caller must already have replaced _changedDisposables. Defaults are restored first
        /// so ObserveChanged sees the default period.
        /// </summary>
        private void CreateNewCurveObservables()
        {
            RestoreDefaults();

            ObserveChanged().AddTo(_changedDisposables);
            ObserveFxCurveName().AddTo(_changedDisposables);
            ObserveValidation().AddTo(_changedDisposables);
            ResetCurrencyPairRequired().AddTo(_changedDisposables);
            
            ObserveNewCurrency().AddTo(_changedDisposables);
        }

        private void RestoreDefaults()
        {
            ViewModel.FxCurve.PeriodCount = DefaultPeriodCount;
        }

        /// <summary>
        /// Disposing the old composite ends every per-curve observer at once; a fresh one is
        /// created for the next curve.
        /// </summary>
        private void ClearCurveEditSubscriptions()
        {
            _changedDisposables?.Dispose();
            _changedDisposables = new CompositeDisposable();
        }

        public void Dispose()
        {
            // Suppresses finalization because the explicit call below releases everything the
            // finalizer would.
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        
        /// <summary>
        /// Idempotent. Only a true disposing argument releases the subscriptions and the currency
        /// editor controller; the finalizer path just sets the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            
            if (disposing)
            {
                _disposables.Dispose();
                _changedDisposables?.Dispose();
                _currencyEditor.Dispose();
            }
            
            _disposed = true;
        }
    }
}
