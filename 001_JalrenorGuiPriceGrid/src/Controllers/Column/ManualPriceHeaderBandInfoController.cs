/*
 * Builds the header view model that combines the manual-price and chat-price band view models, and
 * attaches it to a curve monitor and two other services. Its SubscribeUpdates flag is passed down
 * to those three services and to both child bands, whose own controllers react to their flags.
 * Toggling ShowChatPrice adds the chat-price band to the header's band list the first time and
 * forwards the flag to that band. Dispose releases the property subscriptions and the three
 * services, but not the child band controllers.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using ExcludeFromCodeCoverage = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column
{
	sealed class ManualPriceHeaderBandInfoController : IManualPriceHeaderBandInfoController
	{
		private readonly CompositeDisposable _disposables = new();
		private readonly IManualCurveMonitor _manualCurveMonitor;
		private readonly IManualPriceCanUseChatPriceService _canUseChatPriceService;
		private readonly IManualOverridesIsExternallySourcedService _manualOverridesIsExternallySourcedService;

		private bool _disposed;

		public ManualPriceHeaderBandInfoController(
			IManualPriceBandInfoController manualPrice,
			IManualCurveMonitor manualCurveMonitor,
			IChatPriceBandInfoController chatPrice,
			IManualPriceCanUseChatPriceService canUseChatPriceService,
			IManualOverridesIsExternallySourcedService manualOverridesIsExternallySourcedService)
		{
			_canUseChatPriceService = canUseChatPriceService;
			_manualOverridesIsExternallySourcedService = manualOverridesIsExternallySourcedService;
			// The child controllers are used only for their view models; this controller neither
			// stores nor disposes them.
			ViewModel = new ManualPriceHeaderBandInfo(this,
				BandHeaderType.ManualPriceHeader,
				manualPrice.ViewModel,
				chatPrice.ViewModel);

			_manualCurveMonitor = manualCurveMonitor;
			_manualCurveMonitor.AttachBandInfo(ViewModel);
			_canUseChatPriceService.AttachBandInfo(ViewModel);
			_manualOverridesIsExternallySourcedService.AttachBandInfo(ViewModel);

			ViewModel
				.ObservePropertyChanged(vm => vm.ShowChatPrice)
				.Subscribe(_ => OnShowChatPrice())
				.AddTo(_disposables);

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
		}

		[ExcludeFromCodeCoverage]
		~ManualPriceHeaderBandInfoController()
		{
			Dispose(false);
		}

		public ManualPriceHeaderBandInfo ViewModel { get; }

		private void OnShowChatPrice()
		{
			// With exactly one entry in the list, the chat-price band is appended; with more,
			// nothing is added, so repeated toggles never duplicate it. Hiding leaves the band in
			// the list and only clears its flag.
			if (ViewModel.BandInfos.Count == 1)
			{
				ViewModel.BandInfos.Add(ViewModel.ChatPriceBandInfo);
			}

			ViewModel.ChatPriceBandInfo.ShowChatPrice = ViewModel.ShowChatPrice;
		}

		private void OnSubscribeUpdates()
		{
			_manualCurveMonitor.SubscribeUpdates();
			_canUseChatPriceService.SubscribeUpdates();
			_manualOverridesIsExternallySourcedService.SubscribeUpdates();
			// The services are subscribed first; then the child flags are set, which fires the
			// manual band controller's own subscribe handler and, on the first true, its curve
			// registration.
			ViewModel.ManualPriceBandInfo.SubscribeUpdates = true;
			ViewModel.ChatPriceBandInfo.SubscribeUpdates = true;
		}

		private void OnUnsubscribeUpdates()
		{
			_manualCurveMonitor.UnsubscribeUpdates();
			_canUseChatPriceService.UnsubscribeUpdates();
			_manualOverridesIsExternallySourcedService.UnsubscribeUpdates();
			ViewModel.ManualPriceBandInfo.SubscribeUpdates = false;
			ViewModel.ChatPriceBandInfo.SubscribeUpdates = false;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				_disposables.Dispose();
				_manualCurveMonitor.Dispose();
				_canUseChatPriceService.Dispose();
				_manualOverridesIsExternallySourcedService.Dispose();
			}

			_disposed = true;
		}
	}
}
