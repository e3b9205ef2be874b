/*
 * Builds and drives the premiums editor view model by turning service streams into view model
 * state and back. The user's curve definitions fill the picker, and picking one subscribes to that
 * curve's premium stream. Each premium received sets the edit permission, loads fees and the
 * volume and validity rows through the injected provider, and reruns the row services. Toolbar
 * Update sends the edited premium on the task pool and shows the outcome on the dispatcher, while
 * Undo reloads the rows. The handlers rely on the property-injected services being set before a
 * premium arrives or a toolbar command fires.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.EntityItems;
using Jalrenor.Gui.Dashboard.Premiums.Services;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Premiums.Controllers;
/// <summary>
///   Controls the view model for premiums.
/// </summary>
internal sealed class PremiumsEditorViewModelController : IPremiumsEditorViewModelController, IDisposable
{
   private readonly ICurveControlService _curveControlService;
   /// <summary>
   /// Created and owned by this controller, and handed out through ViewModel.
   /// </summary>
   private readonly PremiumsEditorViewModel _viewModel = new();
   private readonly IUserPriceCurvePermissionsService _userPriceCurvePermissionsService;
   private readonly IPriceCurveFeesService _priceCurveFeesService;
   /// <summary>
   /// The volume and validity grids share this interface, so which field gets which instance
   /// depends only on the constructor argument it is assigned from.
   /// </summary>
   private readonly IPremiumThresholdRowService _validityPremiumRowService;
   private readonly IPremiumThresholdRowService _volumePremiumRowService;
   private readonly IPremiumRowSortingService _volumePremiumRowSortingService;
   private readonly IPremiumRowSortingService _validityPremiumRowSortingService;
   private readonly IPremiumRowsAddEnabledService _volumePremiumsAddEnabledService;
   private readonly IPremiumRowsAddEnabledService _validityPremiumsAddEnabledService;
   private readonly IPremiumRowsDeleteEnabledService _volumePremiumsDeleteEnabledService;
   private readonly IPremiumsEditorToolBarCalculator _toolBarCalculator;
   private readonly ISchedulerProvider _schedulerProvider;

   private readonly ILogger _log;
   private bool _disposed;
   /// <summary>
   /// Holds the constructor's subscriptions and one subscription per update request, all released
   /// in Dispose(true).
   /// </summary>
   private readonly CompositeDisposable _disposables = new();
   /// <summary>
   /// Holds only the selected curve's premium subscription, because assigning a new one disposes
   /// the previous one. Updates for a curve that is no longer selected therefore stop reaching the
   /// view model.
   /// </summary>
   private readonly SerialDisposable _priceCurvePremiumsDisposable = new();

   public PremiumsEditorViewModel ViewModel => _viewModel;

   /// <summary>
   /// Creates an instance of this class.
   /// </summary>
   public PremiumsEditorViewModelController(
      ICurveControlService curveControlService,
      IUserPriceCurvePermissionsService userPriceCurvePermissionsService,
      IPremiumsEditorToolBarService toolBarService,
      IPriceCurveFeesService priceCurveFeesService,
      IPremiumThresholdRowService volumePremiumRowService,
      IPremiumThresholdRowService validityPremiumRowService,
      IPremiumRowSortingService volumePremiumRowSortingService,
      IPremiumRowSortingService validityPremiumRowSortingService,
      IPremiumRowsAddEnabledService volumePremiumsAddEnabledService,
      IPremiumRowsAddEnabledService validityPremiumsAddEnabledService,
      IPremiumRowsDeleteEnabledService volumePremiumsDeleteEnabledService,
      IPremiumsEditorToolBarCalculator toolBarCalculator,
      ISchedulerProvider schedulerProvider,
      ILoggerFactory loggerFactory)
   {
      // The logger is named after the runtime type.
      _log = loggerFactory.Create(GetType().Name);
      _curveControlService = curveControlService;
      _userPriceCurvePermissionsService = userPriceCurvePermissionsService;
      _priceCurveFeesService = priceCurveFeesService;
      _schedulerProvider = schedulerProvider;
      _volumePremiumsDeleteEnabledService = volumePremiumsDeleteEnabledService;
      _validityPremiumRowService = validityPremiumRowService;
      _volumePremiumRowService = volumePremiumRowService;
      _volumePremiumRowSortingService = volumePremiumRowSortingService;
      _validityPremiumRowSortingService = validityPremiumRowSortingService;
      _volumePremiumsAddEnabledService = volumePremiumsAddEnabledService;
      _validityPremiumsAddEnabledService = validityPremiumsAddEnabledService;
      _volumePremiumsDeleteEnabledService = volumePremiumsDeleteEnabledService;
      _toolBarCalculator = toolBarCalculator;

      // Both collections must exist before any refresh runs, because the refresh methods read and
      // cast them.
      _viewModel.VolumePremiums = new ObservableCollection<VolumePremiumItemViewModel>();
      _viewModel.ValidityPremiums = new ObservableCollection<ValidityPremiumItemViewModel>();
      // CanExecute reads flags that only UpdateCanAdd… sets, and those methods raise
      // CanExecuteChanged so bound buttons re-query.
      _viewModel.AddVolumePremiumCommand = new DelegateCommand(OnAddVolumePremiumCommand, () => ViewModel.CanAddVolumePremiums);
      _viewModel.AddValidityPremiumCommand = new DelegateCommand(OnAddValidityPremiumCommand, () => ViewModel.CanAddValidityPremiums);

      // StartWith emits the view model at once, so the toolbar calculator gets the current
      // CanEditPremiums and does not wait for its first change.
      var canUpdateChanges = _viewModel.ObservePropertyChanged(vm => vm.CanEditPremiums).StartWith(_viewModel).Select(vm => vm.CanEditPremiums);
      _toolBarCalculator.Attach(toolBarService, canUpdateChanges, _volumePremiumRowService, _validityPremiumRowService, _priceCurveFeesService);

      // Null lists are dropped, and the rest are moved to the dispatcher before the view model is
      // assigned.
      _userPriceCurvePermissionsService.GetUserPriceCurveDefinitions().Where(curves => curves != null).ObserveOn(_schedulerProvider.Dispatcher)
         .Subscribe(OnPriceCurveDefinitions).AddTo(_disposables);

      // Clearing the selection emits nothing, so the previous curve's subscription stays in place.
      // Model() yields the PriceCurveDefinition that OnPriceCurveSelected expects.
      _viewModel.ObservePropertyChanged(vm => vm.SelectedPriceCurveDefinition).Where(vm => vm.SelectedPriceCurveDefinition != null)
         .Select(vm => vm.SelectedPriceCurveDefinition.Model()).Subscribe(OnPriceCurveSelected).AddTo(_disposables);

      // The sorting services push back the rows in their new order, and each handler replaces the
      // matching collection.
      _volumePremiumRowSortingService.RowsSorted.Subscribe(OnVolumePremiumsSorted).AddTo(_disposables);
      _validityPremiumRowSortingService.RowsSorted.Subscribe(OnValidityPremiumsSorted).AddTo(_disposables);
      // The toolbar event payloads are ignored.
      toolBarService.Update.Subscribe(_ => OnUpdateCommand()).AddTo(_disposables);
      toolBarService.Undo.Subscribe(_ => OnUndoCommand()).AddTo(_disposables);
   }

   /// <summary>
   /// Finalizer.
   /// </summary>
   [ExcludeFromCodeCoverage]
   ~PremiumsEditorViewModelController() => Dispose(false);

   /// <summary>
   /// Set by property injection after construction, so the constructor itself never reads it.
   /// </summary>
   [Inject]
   public IFeesAndPremiumsProvider FeesAndPremiumsProvider { get; set; }

   [Inject]
   public IPriceCurvePremiumBuilder PriceCurvePremiumBuilder { get; set; }

   [Inject]
   public IPriceCurvePremiumUpdateService PriceCurvePremiumUpdateService { get; set; }

   [Inject]
   public IPopupNotificationService PopupNotificationService { get; set; }

   [Inject]
   public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

   /// <summary>
   /// Replaces the whole list, wrapping each definition in a PriceCurveDefinitionItem.
   /// </summary>
   private void OnPriceCurveDefinitions(List<PriceCurveDefinition> priceCurveDefinitions) =>
      _viewModel.PriceCurveDefinitions = priceCurveDefinitions.Select(d => new PriceCurveDefinitionItem(d)).ToList();

   /// <summary>
   /// A unit of measure of "MWh" gives the header "Threshold (MWh)". Each list the curve control
   /// service emits is searched for the premium whose PriceCurveId matches the selected
   /// definition's Id. The product precision is captured here and passed on with every matching
   /// premium.
   /// </summary>
   private void OnPriceCurveSelected(PriceCurveDefinition priceCurveDefinition)
   {
      _viewModel.UnitOfMeasureText = $"Threshold ({priceCurveDefinition.UnitOfMeasure})";
      _priceCurvePremiumsDisposable.Disposable = _curveControlService.PriceCurvePremiums.Where(premiums => premiums != null).Select(premiums => premiums.FirstOrDefault(p => p.PriceCurveId == priceCurveDefinition.Id))
         .ObserveOn(_schedulerProvider.Dispatcher).Subscribe(premium => OnPriceCurvePremium(premium, priceCurveDefinition.ProductDefinition.Precision));
   }

   /// <summary>
   /// Permission is set first, then the provider fills fees and rows. Only after that do the fees
   /// and row services run over the new rows. ShowPremiums is set last, once everything is
   /// populated.
   /// </summary>
   private void OnPriceCurvePremium(PriceCurvePremium premium, int marginPrecision)
   {
      _viewModel.CanEditPremiums = _userPriceCurvePermissionsService.GetUserCanEditCurve(premium.PriceCurveId);
      FeesAndPremiumsProvider.UpdateFeesAndPremiums(_viewModel, premium, marginPrecision);
      _priceCurveFeesService.RefreshFees(_viewModel.PriceCurveFees);
      RefreshVolumePremiums();
      RefreshValidityPremiums();
      _viewModel.ShowPremiums = true;
   }

   /// <summary>
   /// The new row is appended, and the refresh then reruns every volume row service over the full
   /// list, new row included.
   /// </summary>
   private void OnAddVolumePremiumCommand()
   {
      VolumePremiumItemViewModel viewModel = FeesAndPremiumsProvider.CreateNewVolumePremiumRow();
      _viewModel.VolumePremiums.Add(viewModel);
      RefreshVolumePremiums();
   }

   private void OnAddValidityPremiumCommand()
   {
      ValidityPremiumItemViewModel viewModel = FeesAndPremiumsProvider.CreateNewValidityPremiumRow();
      _viewModel.ValidityPremiums.Add(viewModel);
      RefreshValidityPremiums();
   }

   /// <summary>
   /// Takes a snapshot of the rows and passes the same list, in order, to the threshold, sorting,
   /// add-enabled and delete-enabled services. The add-enabled service reports back through
   /// UpdateCanAddVolumePremiums. The final raise re-queries the add command even if no callback
   /// came.
   /// </summary>
   private void RefreshVolumePremiums()
   {
      var volumePremiums = _viewModel.VolumePremiums.Cast<IPremiumThresholdItem>().ToList();
      _volumePremiumRowService.RefreshItems(volumePremiums);
      _volumePremiumRowSortingService.RefreshRows(volumePremiums);
      _volumePremiumsAddEnabledService.RefreshRows(volumePremiums, UpdateCanAddVolumePremiums);
      _volumePremiumsDeleteEnabledService.RefreshRows(volumePremiums);

      _viewModel.AddVolumePremiumCommand.RaiseCanExecuteChanged();
   }

   /// <summary>
   /// Runs the same steps as the volume refresh over the validity rows, but with no delete-enabled
   /// service step.
   /// </summary>
   private void RefreshValidityPremiums()
   {
      var validityPremiums = _viewModel.ValidityPremiums.Cast<IPremiumThresholdItem>().ToList();
      _validityPremiumRowService.RefreshItems(validityPremiums);
      _validityPremiumRowSortingService.RefreshRows(validityPremiums);
      _validityPremiumsAddEnabledService.RefreshRows(validityPremiums, UpdateCanAddValidityPremiums);

      _viewModel.AddValidityPremiumCommand.RaiseCanExecuteChanged();
   }

   /// <summary>
   /// Callback given to the add-enabled service, which stores the flag the add command's CanExecute
   /// reads and re-queries the command.
   /// </summary>
   private void UpdateCanAddVolumePremiums(bool value)
   {
      _viewModel.CanAddVolumePremiums = value;
      _viewModel.AddVolumePremiumCommand.RaiseCanExecuteChanged();
   }
   
   private void UpdateCanAddValidityPremiums(bool value)
   {
      _viewModel.CanAddValidityPremiums = value;
      _viewModel.AddValidityPremiumCommand.RaiseCanExecuteChanged();
   }

   /// <summary>
   /// Cast is deferred, so a row that is not a VolumePremiumItemViewModel throws
   /// InvalidCastException while the new collection is filled. Refreshes after this read the
   /// replacement collection.
   /// </summary>
   private void OnVolumePremiumsSorted(IList<IPremiumThresholdItem> rows)
   {
      var volumePremiums = rows.Cast<VolumePremiumItemViewModel>();
      _viewModel.VolumePremiums = new ObservableCollection<VolumePremiumItemViewModel>(volumePremiums);
   }

   private void OnValidityPremiumsSorted(IList<IPremiumThresholdItem> rows)
   {
      var validityPremiums = rows.Cast<ValidityPremiumItemViewModel>();
      _viewModel.ValidityPremiums = new ObservableCollection<ValidityPremiumItemViewModel>(validityPremiums);
   }

   /// <summary>
   /// The provider restores the view model's fees and rows, and then the same refreshes run as when
   /// a premium arrives, leaving permission and ShowPremiums as they are.
   /// </summary>
   private void OnUndoCommand()
   {
      FeesAndPremiumsProvider.ResetFeesAndPremiums(_viewModel);
      _priceCurveFeesService.RefreshFees(_viewModel.PriceCurveFees);
      RefreshVolumePremiums();
      RefreshValidityPremiums();
   }

   /// <summary>
   /// The busy state is shown before the premium is built from the view model's current ids, fees
   /// and both row collections. The update runs on the task pool, and its completion or error
   /// returns to the dispatcher, where either path clears the busy state.
   /// </summary>
   private void OnUpdateCommand()
   {
      _viewModel.IsBusy = true;
      _viewModel.BusyText = "Updating Price Curve Premium ...";
      var priceCurvePremium = PriceCurvePremiumBuilder.GetPriceCurvePremium(
         _viewModel.Model().PriceCurveId,
         _viewModel.Model().Fees.PriceCurveDefinitionId,
         _viewModel.PriceCurveFees,
         _viewModel.VolumePremiums,
         _viewModel.ValidityPremiums);
      PriceCurvePremiumUpdateService.Update(priceCurvePremium, _schedulerProvider.TaskPool).ObserveOn(_schedulerProvider.Dispatcher)
         .Subscribe(_ => OnUpdateComplete(), OnUpdateError).AddTo(_disposables);
   }

   /// <summary>
   /// Clears the busy state and sends a popup notification.
   /// </summary>
   private void OnUpdateComplete()
   {
      _log.Info("Price Curve Premium  update completed !");
      _viewModel.IsBusy = false;
      _viewModel.BusyText = null;
      PopupNotificationService.SendPopupNotification("Price Curve Premium  Updated", null);
   }

   /// <summary>
   /// Clears the busy state and shows the exception message in an error dialog.
   /// </summary>
   private void OnUpdateError(Exception ex)
   {
      _viewModel.IsBusy = false;
      _viewModel.BusyText = null;

      var args = new ErrorMessageDialogArgs("Premiums Update Failed", ex.Message, true);
      ErrorMessageDialogService.ShowDialog(args);
   }

   /// <summary>
   /// The finalizer passes false, so the managed services are released only through Dispose(). The
   /// _disposed flag makes any repeat call do nothing.
   /// </summary>
   private void Dispose(bool disposing)
   {
      if (_disposed)
         return;

      if (disposing)
      {
         _disposables.Dispose();
         _priceCurveFeesService.Dispose();
         _volumePremiumRowService.Dispose();
         _validityPremiumRowService.Dispose();
         _volumePremiumRowSortingService.Dispose();
         _validityPremiumRowSortingService.Dispose();
         _volumePremiumsAddEnabledService.Dispose();
         _validityPremiumsAddEnabledService.Dispose();
         _volumePremiumsDeleteEnabledService.Dispose();
         _toolBarCalculator.Dispose();
      }

      _disposed = true;
   }

   /// <summary>
   /// Suppresses finalization, then releases the subscriptions and every owned service.
   /// </summary>
   public void Dispose()
   {
      GC.SuppressFinalize(this);
      Dispose(true);
   }
}
