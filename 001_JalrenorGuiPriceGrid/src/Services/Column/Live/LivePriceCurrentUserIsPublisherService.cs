/*
 * Mirrors, onto a live price header band, whether the current user publishes the band's linked
 * curve. AttachBandInfo has to run before SubscribeUpdates, which reads the band's linked curve id
 * to start observing. The subscription is made on the task pool, and each value is written to the
 * band on the dispatcher.
 */
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live;

internal sealed class LivePriceCurrentUserIsPublisherService : ILivePriceCurrentUserIsPublisherService
{
	private readonly ICurrentUserIsPublisherObserver _currentUserIsPublisherObserver;
	private readonly ISchedulerProvider _schedulerProvider;

	/// <summary>
	/// Holds the one live subscription. Assigning a new one in SubscribeUpdates disposes the
	/// previous one, so repeated subscribes never stack.
	/// </summary>
	private readonly SerialDisposable _serialDisposable = new();


	private LivePriceHeaderBandInfo _bandInfo;
	private bool _disposed;

	public LivePriceCurrentUserIsPublisherService(ICurrentUserIsPublisherObserver currentUserIsPublisherObserver, ISchedulerProvider schedulerProvider)
	{
		_currentUserIsPublisherObserver = currentUserIsPublisherObserver;
		_schedulerProvider = schedulerProvider;
	}

	public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
	{
		_bandInfo = bandInfo;
	}

	public void SubscribeUpdates()
	{
		_serialDisposable.Disposable = _currentUserIsPublisherObserver.Observe(_bandInfo.Details().LinkedCurve.Id)
			.SubscribeOn(_schedulerProvider.TaskPool)
			.ObserveOn(_schedulerProvider.Dispatcher)
			.Subscribe(value =>
			{
				_bandInfo.CurrentUserIsPublisher = value;
			});
	}

	public void UnsubscribeUpdates()
	{
		// Disposes only the current subscription and keeps the holder, so SubscribeUpdates can be
		// called again later.
		_serialDisposable.Disposable?.Dispose();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~LivePriceCurrentUserIsPublisherService()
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
