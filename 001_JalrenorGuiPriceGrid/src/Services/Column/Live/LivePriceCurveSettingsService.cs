/*
 * Copies the price curve settings of a live price band's linked curve onto the band as they
 * arrive. AttachBandInfo must come before SubscribeUpdates, which reads the linked curve id.
 * Updates are moved to the dispatcher, null settings are dropped, and each remaining setting is
 * applied by OnPriceCurveSetting.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live;

internal sealed class LivePriceCurveSettingsService : ILivePriceCurveSettingsService
{
	private readonly IPriceCurveSettingObserver _priceCurveSettingObserver;
	private readonly ISchedulerProvider _schedulerProvider;

	/// <summary>
	/// Holds the current settings subscription; a new SubscribeUpdates replaces and disposes the
	/// old one.
	/// </summary>
	private readonly SerialDisposable _priceCurveSettings = new();

	private LivePriceBandInfo _bandInfo;
	private bool _disposed;

	public LivePriceCurveSettingsService(IPriceCurveSettingObserver priceCurveSettingObserver, ISchedulerProvider schedulerProvider)
	{
		_priceCurveSettingObserver = priceCurveSettingObserver;
		_schedulerProvider = schedulerProvider;
	}

	public void AttachBandInfo(LivePriceBandInfo bandInfo)
	{
		_bandInfo = bandInfo;
	}

	public void SubscribeUpdates()
	{
		_priceCurveSettings.Disposable = _priceCurveSettingObserver.Observe(_bandInfo.Details().LinkedCurve.Id)
			.ObserveOn(_schedulerProvider.Dispatcher)
			.Where(setting => setting != null)
			.Subscribe(OnPriceCurveSetting);
	}

	public void UnsubscribeUpdates()
	{
		_priceCurveSettings.Disposable?.Dispose();
	}

	/// <summary>
	/// Runs on the dispatcher. Editing of the tradeable flag is enabled only once a first non-null
	/// setting has arrived, and IsTradeable and IsExternallySourced then follow each later setting.
	/// </summary>
	private void OnPriceCurveSetting(PriceCurveSetting setting)
	{
		_bandInfo.SetPriceCurveSetting(setting);
		_bandInfo.CanEditIsTradeable = true;
		_bandInfo.IsTradeable = setting.IsTradeable;
		_bandInfo.IsExternallySourced = setting.IsExternallySourced;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	~LivePriceCurveSettingsService()
	{
		Dispose(false);
	}

	private void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			_priceCurveSettings.Dispose();
		}

		_disposed = true;
	}
}
