/*
 * Builds the manual-price band view model, attaches it to five services and starts or stops their
 * updates whenever the view model's SubscribeUpdates flag flips. Commands bound on the view model
 * undo overrides, save them to the server, or paste price cells from the clipboard. A save marks
 * each price cell's override as busy until the server call emits or fails, then shows a popup or
 * an error dialog. The first time SubscribeUpdates turns true, the linked curve is registered for
 * editing, and Dispose unregisters it. The injected properties are not assigned by the
 * constructor, so they must be set before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;
using Jalrenor.Gui.PriceGrid.Services.ManualOverrides;
using Jalrenor.ServiceContracts;
using Prism.Commands;
using ExcludeFromCodeCoverage = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column
{
	sealed class ManualPriceBandInfoController : IManualPriceBandInfoController
	{
		private readonly System.Reactive.Disposables.CompositeDisposable _disposables = new();
		/// <summary>
		/// Holds only the latest save subscription: assigning a new one disposes the previous one,
		/// so a second save started mid-flight drops the first call's callbacks.
		/// </summary>
		private readonly System.Reactive.Disposables.SerialDisposable _manualCurveUpdateDisposable = new();

		private readonly IManualOverridesChangedService _overridesChangedService;
		private readonly IManualPriceBandInfoUpdater _bandInfoUpdater;
		private readonly IManualPriceAnchorPointsService _anchorPointsService;
		private readonly IManualPriceUseChatPriceService _useChatPriceService;
		private readonly IAutoSaveOverridesService _autoSaveOverridesService;
		private readonly ICurveEditRegistrationService _curveEditRegistrationService;
		private readonly ISchedulerProvider _schedulerProvider;

		private readonly ILogger _log;

		private bool _disposed;

		public ManualPriceBandInfoController(
			IManualOverridesChangedService overridesChangedService,
			IManualPriceBandInfoUpdater bandInfoUpdater,
			IManualPriceAnchorPointsService anchorPointsService,
			IManualPriceUseChatPriceService useChatPriceService,
			IAutoSaveOverridesService autoSaveOverridesService,
			ICurveEditRegistrationService curveEditRegistrationService,
			ISchedulerProvider schedulerProvider,
			ILoggerFactory loggerFactory)
		{
			_log = loggerFactory.Create(GetType().Name);

			_overridesChangedService = overridesChangedService;
			_bandInfoUpdater = bandInfoUpdater;
			_anchorPointsService = anchorPointsService;
			_useChatPriceService = useChatPriceService;
			_autoSaveOverridesService = autoSaveOverridesService;
			_curveEditRegistrationService = curveEditRegistrationService;
			_schedulerProvider = schedulerProvider;

			// The commands are bound here, so the view model's buttons call back into this
			// controller's private handlers.
			ViewModel = new ManualPriceBandInfo(this)
			{
				ManualPriceColumnInfo = new ColumnInfo(ColumnType.ManualPrice),
				UndoOverridesCommand = new DelegateCommand(OnUndoCurveOverridesCommand),
				UpdateOverridesCommand = new DelegateCommand(OnSaveCurveOverridesCommand),
				PasteFromClipboardCommand = new DelegateCommand<PriceCellViewModel>(OnPasteFromClipboardCommand)
			};

			// Each service gets the view model before the property subscriptions below exist, so
			// it already holds the view model when SubscribeUpdates first changes.
			_overridesChangedService.AttachBandInfo(ViewModel);
			_anchorPointsService.AttachBandInfo(ViewModel);
			_useChatPriceService.AttachBandInfo(ViewModel);
			_autoSaveOverridesService.AttachBandInfo(ViewModel);
			_bandInfoUpdater.AttachBandInfo(ViewModel);

			ViewModel
				.ObservePropertyChanged(vm => vm.SubscribeUpdates)
				.Where(vm => vm.SubscribeUpdates)
				.Subscribe(_ => OnSubscribeUpdates())
				.AddTo(_disposables);

			ViewModel
				.ObservePropertyChanged(vm => vm.SubscribeUpdates)
				.Where(vm => !vm.SubscribeUpdates)
				.Subscribe(_ => OnUnsubscribeUpdates())
				.AddTo(_disposables);

			// Take(1) limits curve registration to the first true value; later off/on toggles do
			// not register again, and only Dispose unregisters.
			ViewModel
				.ObservePropertyChanged(vm => vm.SubscribeUpdates)
				.Where(vm => vm.SubscribeUpdates)
				.Take(1)
				.Subscribe(_ => { RegisterCurveEdit(); })
				.AddTo(_disposables);
		}

		[ExcludeFromCodeCoverage]
		~ManualPriceBandInfoController()
		{
			Dispose(false);
		}

		[Inject]
		public IManualOverridesUpdateCommandService ManualOverridesUpdateCommandService { get; set; }

		[Inject]
		public IManualOverridesResetService ManualOverridesResetService { get; set; }

		[Inject]
		public IPasteManualOverridesService PasteManualOverridesService { get; set; }

		[Inject]
		public IPopupNotificationService PopupNotificationService { get; set; }

		[Inject]
		public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

		public ManualPriceBandInfo ViewModel { get; }

		private void OnSubscribeUpdates()
		{
			_overridesChangedService.SubscribeUpdates();
			_anchorPointsService.SubscribeUpdates();
			_useChatPriceService.SubscribeUpdates();
			_autoSaveOverridesService.SubscribeUpdates();
			// The band info updater goes through the helper because it needs a fresh snapshot of
			// the current overrides on every subscribe.
			SubscribeBandInfoUpdater();
		}

		private void OnUnsubscribeUpdates()
		{
			_overridesChangedService.UnsubscribeUpdates();
			_anchorPointsService.UnsubscribeUpdates();
			_useChatPriceService.UnsubscribeUpdates();
			_autoSaveOverridesService.UnsubscribeUpdates();
			_bandInfoUpdater.UnsubscribeUpdates();
		}

		private void RegisterCurveEdit()
		{
			// Requires Details().LinkedCurve to be available by the first time SubscribeUpdates
			// turns true.
			_curveEditRegistrationService.RegisterCurve(ViewModel, ViewModel.Details().LinkedCurve.Id);
		}

		private void OnUndoCurveOverridesCommand()
		{
			try
			{
				var priceCells = ViewModel.Details().PriceCells();
				// The updater is detached while overrides are reset, then resubscribed with a
				// snapshot taken after the reset, so it starts from the cleared state.
				_bandInfoUpdater.UnsubscribeUpdates();
				ManualOverridesResetService.ResetOverrides(priceCells);
				SubscribeBandInfoUpdater();
				ViewModel.IsPasteFromClipboard = false;
			}
			catch (Exception ex)
			{
				// Failures are only logged; the command does not rethrow, so the UI gets no dialog
				// for a failed undo.
				_log.Error("Failed to Undo Manual Curve Changes : " + ex.Message);
			}
		}

		private void SubscribeBandInfoUpdater()
		{
			// Cells with no override are skipped; for example, 5 cells of which 2 have overrides
			// give a list of 2. If Details() or PriceCells() returns null, the list passed on is
			// null.
			var manualOverrides = ViewModel.Details()?.PriceCells()?
				.Where(pc => pc.ManualOverride != null)
				.Select(pc => pc.ManualOverride)
				.ToList();

			// Pairs the live override source from the overrides-changed service with this
			// point-in-time list.
			_bandInfoUpdater.SubscribeUpdates(
				_overridesChangedService.ManualOverrides,
				manualOverrides);
		}

		private void OnSaveCurveOverridesCommand()
		{
			_log.Info("Updating Overrides...");

			// The same list instance goes to both callbacks, so the busy flag is cleared on
			// exactly the cells that were marked.
			var priceCells = ViewModel.Details().PriceCells();
			SetPriceCellsIsBusy(priceCells, true);

			// ObserveOn moves the callbacks onto the dispatcher because they touch view-model
			// state. The success handler runs on each emitted value, not on completion.
			_manualCurveUpdateDisposable.Disposable = ManualOverridesUpdateCommandService
				.UpdateManualOverrides(ViewModel.Details().LinkedCurve, priceCells)
				.ObserveOn(_schedulerProvider.Dispatcher)
				.Subscribe(
					_ => OnServerUpdateCompleted(priceCells, "Manual Overrides Updated"),
					ex => OnServerUpdateError(ex, priceCells, "Manual Overrides Update Failed"));
		}

		private void OnServerUpdateCompleted(
			List<PriceCellViewModel> priceCells,
			string message)
		{
			_log.Info("Overrides Update Completed");

			SetPriceCellsIsBusy(priceCells, false);

			ViewModel.IsPasteFromClipboard = false;

			PopupNotificationService.SendPopupNotification(message);
		}

		private void OnServerUpdateError(
			Exception ex,
			List<PriceCellViewModel> priceCells,
			string header)
		{
			_log.Info("Overrides Update Error : " + ex.Message);

			SetPriceCellsIsBusy(priceCells, false);

			// When the inner exception carries pricing failures, the dialog lists each of them;
			// otherwise, or if that list is null, it shows the outer exception's single message.
			var messages = (ex.InnerException as Gui.Common.Exceptions.PricingFailuresMessagesException)
				?.PricingFailures ?? new List<string> { ex.Message };
			var args = new ErrorMessageDialogArgs(header, messages, true);

			ErrorMessageDialogService.ShowDialog(args);
		}

		private static void SetPriceCellsIsBusy(
			List<PriceCellViewModel> priceCells,
			bool value)
		{
			// Every cell must have a non-null ManualOverride; a cell without one throws here.
			priceCells.ForEach(cell => cell.ManualOverride.IsBusy = value);
		}

		private void OnPasteFromClipboardCommand(PriceCellViewModel priceCell)
		{
			// The flag stays set until a successful save or an undo clears it.
			ViewModel.IsPasteFromClipboard = true;

			PasteManualOverridesService.PastePriceCells(priceCell, ViewModel.Details().PriceCells());
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With disposing false (finalizer path), only the flag is set and no managed object is
		/// touched; the flag makes repeat calls no-ops.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				_disposables.Dispose();
				_manualCurveUpdateDisposable.Dispose();

				_overridesChangedService.Dispose();
				_bandInfoUpdater.Dispose();
				_anchorPointsService.Dispose();
				_useChatPriceService.Dispose();
				_autoSaveOverridesService.Dispose();
				// Pairs with RegisterCurveEdit, using the same linked curve id; it runs whether or
				// not registration ever happened.
				_curveEditRegistrationService.UnRegisterCurve(ViewModel.Details().LinkedCurve.Id);
			}

			_disposed = true;
		}
	}
}
