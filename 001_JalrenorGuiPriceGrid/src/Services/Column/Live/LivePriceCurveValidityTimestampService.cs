/*
 * Turns a band's price-curve stream into two header values: a timestamp caption and the RAG
 * validity status of the live price band. AttachBandInfo must run before SubscribeUpdates, because
 * the subscription reads the attached band and the handler writes back into it. Incoming curves
 * are moved to the dispatcher scheduler and null curves are dropped. UnsubscribeUpdates and
 * Dispose tear down the single subscription held in the SerialDisposable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using ReactiveExtensions = System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live
{
    [UsedImplicitly]
    internal sealed class LivePriceCurveValidityTimestampService : ILivePriceCurveValidityTimestampService
    {
        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Holds the current curve subscription; assigning a new one disposes the previous one, so
        /// calling SubscribeUpdates twice leaves only one live subscription.
        /// </summary>
        private readonly SerialDisposable _disposable = new();

        private LivePriceHeaderBandInfo? _bandInfo;

        private bool _disposed;

        public LivePriceCurveValidityTimestampService(ISchedulerProvider schedulerProvider)
        {
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~LivePriceCurveValidityTimestampService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            var priceCurveStatusUpdates = _bandInfo!.LivePriceBandInfo.PriceCurve();

            // ObserveOn is placed before the handler so the band's properties are set on the
            // dispatcher scheduler rather than on whichever thread delivered the curve.
            _disposable.Disposable = priceCurveStatusUpdates
                                     .ObserveOn(_schedulerProvider.Dispatcher)
                                     .Where(pc => pc is not null)
                                     .Subscribe(OnPriceCurve);
        }

        public void UnsubscribeUpdates()
        {
            _disposable.Disposable?.Dispose();
        }

        private void OnPriceCurve(DataContracts.Curve.PriceCurve priceCurve)
        {
            // The timestamp is converted to UTC before default string formatting, so the caption
            // does not shift with the local time zone.
            _bandInfo!.CurveTimestamp = $"Timestamp : {priceCurve.Timestamp.ToUniversalTime()}";
            _bandInfo.LivePriceBandInfo.RagStatus = priceCurve.Validity;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The finalizer passes false, so the subscription is released only through an explicit
            // Dispose call; the _disposed flag makes repeated calls a no-op.
            if (disposing)
            {
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}
