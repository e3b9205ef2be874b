/*
 * Sets a manual price header band's CanUseChatPrice flag from the chat ice maps published by the
 * curve control service. After AttachBandInfo, SubscribeUpdates maps each non-null list to whether
 * an ice map for the band's linked curve is active, and writes the result on the dispatcher.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

internal sealed class ManualPriceCanUseChatPriceService : IManualPriceCanUseChatPriceService
{
	private readonly ICurveControlService _curveControlService;
	private readonly ISchedulerProvider _schedulerProvider;

	private readonly SerialDisposable _serialDisposable = new();

	private ManualPriceHeaderBandInfo _bandInfo;
	private bool _disposed;

	public ManualPriceCanUseChatPriceService(ICurveControlService curveControlService,
			ISchedulerProvider schedulerProvider)
	{
		_curveControlService = curveControlService;
		_schedulerProvider = schedulerProvider;
	}

	public void AttachBandInfo(ManualPriceHeaderBandInfo bandInfo)
	{
		_bandInfo = bandInfo;
	}

	public void SubscribeUpdates()
	{
		_serialDisposable.Disposable = ObserveChatIceMaps()
			.ObserveOn(_schedulerProvider.Dispatcher)
			.Subscribe(value =>
			{
				_bandInfo.CanUseChatPrice = value;
			});
	}

	public void UnsubscribeUpdates()
	{
		_serialDisposable.Disposable?.Dispose();
	}

	private IObservable<bool> ObserveChatIceMaps()
	{
		// Null lists are dropped, so the flag keeps its last value. The check itself runs on the
		// thread the list arrives on, and only its result is moved to the dispatcher.
		return _curveControlService.ChatIceMaps
				.Where(iceMaps => iceMaps != null)
				.Select(iceMaps => iceMaps.Exists(iceMap =>
				{
					// An empty list, or one with no active map for this curve, gives false; maps
					// without a curve id never match.
					if (iceMap.PriceCurveDefinitionId.HasValue)
					{
						if (iceMap.PriceCurveDefinitionId == _bandInfo.Details().LinkedCurve.Id)
						{
							return iceMap.Status == Jalrenor.DataContracts.EntityStatus.Active;
						}
					}

					return false;
				}));
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~ManualPriceCanUseChatPriceService()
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
