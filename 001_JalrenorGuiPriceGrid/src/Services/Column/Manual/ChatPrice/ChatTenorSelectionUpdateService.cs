/*
 * Saves a user's chat price tenor choices when a manual override's UseChatPrice flag is toggled on
 * a chat price band. SubscribeUpdates, called after AttachBandInfo, watches every price cell and
 * waits for the current user to be known. On each toggle it marks all cells busy, updates
 * dependent tenors, builds the user's selection from all cells and sends it to the admin update
 * service. A success clears the busy state; a failure also flips the toggled flag back, logs the
 * error and shows an error dialog.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.ChatPrice;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

internal sealed class ChatTenorSelectionUpdateService : IChatTenorSelectionUpdateService
{
	private readonly ICurveControlService _curveControlService;
	private readonly IChatPriceTenorDependencyService _chatPriceTenorDependencyService;
	private readonly IUserChatTenorSelectionBuilder _userChatTenorSelectionBuilder;
	private readonly IUserChatTenorsAdminUpdateService _usersChatTenorsAdminUpdateService;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly Jalrenor.ServiceContracts.ILogger _log;
	private readonly SerialDisposable _monitorDisposable = new();
	/// <summary>
	/// Holds the pending save. It is kept apart from the watch so that a new save replaces only the
	/// earlier save and leaves the watch running.
	/// </summary>
	private readonly SerialDisposable _updateDisposable = new();
	private ChatPriceBandInfo _bandInfo;
	private bool _disposed;

	public ChatTenorSelectionUpdateService(ICurveControlService curveControlService,
		IChatPriceTenorDependencyService chatPriceTenorDependencyService,
		IUserChatTenorSelectionBuilder userChatTenorSelectionBuilder,
		IUserChatTenorsAdminUpdateService usersChatTenorsAdminUpdateService,
		ISchedulerProvider schedulerProvider, Jalrenor.ServiceContracts.ILoggerFactory loggerFactory)
	{
		_log = loggerFactory.Create(GetType().Name);
		_curveControlService = curveControlService;
		_chatPriceTenorDependencyService = chatPriceTenorDependencyService;
		_userChatTenorSelectionBuilder = userChatTenorSelectionBuilder;
		_usersChatTenorsAdminUpdateService = usersChatTenorsAdminUpdateService;
		_schedulerProvider = schedulerProvider;
	}

	/// <summary>
	/// Filled by property injection rather than the constructor, and read only when a save fails.
	/// </summary>
	[Microsoft.Extensions.DependencyInjection.Inject]
	public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

	public void AttachBandInfo(ChatPriceBandInfo bandInfo)
	{
		_bandInfo = bandInfo;
	}

	public void SubscribeUpdates()
	{
		// Take(1) ends the user stream after its first value, so CombineLatest holds cell changes
		// until a user has been seen and then passes each later change through with that fixed
		// user.
		var user = _curveControlService.CurrentUser.Take(1);
		var priceCells = _bandInfo.Details().PriceCells();

		_monitorDisposable.Disposable = MonitorCurve(priceCells)
			.CombineLatest(user, (cell, _) => cell)
			.Subscribe(cell => OnChanged(priceCells, cell));
	}

	public void UnsubscribeUpdates()
	{
		_monitorDisposable.Disposable?.Dispose();
	}

	private static IObservable<PriceCellViewModel> MonitorCurve(IEnumerable<PriceCellViewModel> priceCells)
	{
		return Observable.Create<PriceCellViewModel>(obs =>
		{
			var disposables = new CompositeDisposable();

			foreach (var priceCell in priceCells)
			{
				// Changes are skipped when updates are off for the cell or while it is inside a
				// tenor edit, which keeps the revert in OnUserUpdateError from starting another
				// save.
				priceCell.ManualOverride.ObservePropertyChanged(vm => vm.UseChatPrice)
					.Where(vm => vm.Model().SubscribeUpdates && !vm.Model().InTenorEditUpdate)
					.Subscribe(_ =>
					{
						obs.OnNext(priceCell);
					})
					.AddTo(disposables);
			}

			return () => disposables.Dispose();
		});
	}

	private void OnChanged(List<PriceCellViewModel> priceCells, PriceCellViewModel priceCell)
	{
		// Only the changed cell is flagged, and it stays flagged until its save completes, fails
		// or is replaced by a newer one.
		priceCell.ManualOverride.Model().InTenorEditUpdate = true;

		// Every cell stays busy until this save finishes or fails, since the selection sent is
		// built from all of them.
		priceCells.ForEach(cell => { cell.ManualOverride.IsBusy = true; });

		_chatPriceTenorDependencyService.UpdateDependencies(priceCells, priceCell);

		var user = _userChatTenorSelectionBuilder.GetUserChatTenorSelection(
			_curveControlService.CurrentUserSnapshot,
			_bandInfo.Details().LinkedCurve.Id,
			priceCells);

		// Assigning the SerialDisposable disposes any earlier save subscription. A newer change
		// therefore replaces a pending save, and the old callbacks never run, though the old
		// cell's edit flag is still cleared.
		_updateDisposable.Disposable = _usersChatTenorsAdminUpdateService.UpdateUserChatTenors(user, _schedulerProvider.TaskPool)
			.Finally(() => { priceCell.ManualOverride.Model().InTenorEditUpdate = false; })
			.Subscribe(_ => { OnUserUpdateCompleted(priceCells, priceCell.ManualOverride); },
					ex => { OnUserUpdateError(priceCells, priceCell.ManualOverride, ex); });
	}

	private static void OnUserUpdateCompleted(List<PriceCellViewModel> priceCells, ManualOverrideViewModel manualOverride)
	{
		manualOverride.Model().InTenorEditUpdate = false;

		priceCells.ForEach(cell => { cell.ManualOverride.IsBusy = false; });
	}

	private void OnUserUpdateError(List<PriceCellViewModel> priceCells, ManualOverrideViewModel manualOverride, Exception ex)
	{
		priceCells.ForEach(cell => { cell.ManualOverride.IsBusy = false; });
		// The flag is flipped back while InTenorEditUpdate is still true, so the watch in
		// MonitorCurve ignores the revert. Clearing the edit flag first could let the revert pass
		// the filter and send the reverted state as a new save.
		manualOverride.UseChatPrice = !manualOverride.UseChatPrice;
		manualOverride.Model().InTenorEditUpdate = false;

		_log.Error($"Chat Tenor Update Failed : {ex.Message} ");
		
		ErrorMessageDialogService.ShowDialog(new Dashboard.Common.Services.ErrorMessageDialogArgs("Chat Tenor Update Failed",
			ex.Message, true));
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(true);
	}

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~ChatTenorSelectionUpdateService()
	{
		Dispose(false);
	}

	private void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			_monitorDisposable.Dispose();
			_updateDisposable.Dispose();
		}

		_disposed = true;
	}
}
