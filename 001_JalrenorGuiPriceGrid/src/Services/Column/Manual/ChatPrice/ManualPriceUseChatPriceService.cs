/*
 * Applies a user's saved chat price tenors for a manual price band's linked curve to the band's
 * price cells. After AttachBandInfo, SubscribeUpdates listens to the tenor lists from the
 * selection provider, moves them to the dispatcher and hands each list, with all price cells, to
 * the manual cell update service. A failure in the stream is logged and shown as an error dialog.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

internal sealed class ManualPriceUseChatPriceService : IManualPriceUseChatPriceService
{
	private readonly IUserChatTenorSelectionProvider _userChatTenorSelectionProvider;
	private readonly IManualCellUpdateService _manualCellUpdateService;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly Jalrenor.ServiceContracts.ILogger _log;

	private readonly SerialDisposable _serialDisposable = new();

	private ManualPriceBandInfo _bandInfo;
	private bool _disposed;

	public ManualPriceUseChatPriceService(IUserChatTenorSelectionProvider userUserChatTenorSelectionProvider,
			IManualCellUpdateService manualCellUpdateService,
			ISchedulerProvider schedulerProvider, Jalrenor.ServiceContracts.ILoggerFactory loggerFactory)
	{
		_log = loggerFactory.Create(GetType().Name);
		_userChatTenorSelectionProvider = userUserChatTenorSelectionProvider;
		_manualCellUpdateService = manualCellUpdateService;
		_schedulerProvider = schedulerProvider;
	}

	/// <summary>
	/// Filled by property injection rather than the constructor; used only when loading tenors
	/// fails.
	/// </summary>
	[Microsoft.Extensions.DependencyInjection.Inject]
	public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

	public void AttachBandInfo(ManualPriceBandInfo bandInfo)
	{
		_bandInfo = bandInfo;
	}

	public void SubscribeUpdates()
	{
		// Assigning replaces and disposes any earlier tenor subscription, so calling
		// SubscribeUpdates twice leaves one listener.
		_serialDisposable.Disposable = _userChatTenorSelectionProvider.GetChatTenors(_bandInfo.Details().LinkedCurve.Id)
			.ObserveOn(_schedulerProvider.Dispatcher)
			.SubscribeWithEx(UpdatePriceCells, OnChatTenorsError);
	}

	public void UnsubscribeUpdates()
	{
		// Only the current subscription is released; the holder stays usable for a later
		// SubscribeUpdates.
		_serialDisposable.Disposable?.Dispose();
	}

	private void UpdatePriceCells(List<ITenor> tenors)
	{
		_manualCellUpdateService.UpdateManualCellsFromUserChatTenors(_bandInfo.Details().PriceCells(), tenors);
	}

	/// <summary>
	/// Both the log line and the dialog name the linked curve id, so the failing curve can be
	/// identified.
	/// </summary>
	private void OnChatTenorsError(Exception ex)
	{
		_log.Error($"Failed to load Chat Price Tenors [Curve Id - {_bandInfo.Details().LinkedCurve.Id}] : {ex.Message}");
		
		ErrorMessageDialogService.ShowDialog(new Dashboard.Common.Services.ErrorMessageDialogArgs("Chat Price Error", $"Failed to load Chat Price Tenors - Curve Id [{_bandInfo.Details().LinkedCurve.Id}]", true));
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(true);
	}

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~ManualPriceUseChatPriceService()
	{
		Dispose(false);
	}

	private void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			_serialDisposable.Dispose();
		}

		_disposed = true;
	}
}
