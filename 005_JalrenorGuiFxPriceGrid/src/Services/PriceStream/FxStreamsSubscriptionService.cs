/*
 * Manages the live FX curve subscriptions for a list of curve ids. RefreshFxStreams tears down the
 * previous providers and backend subscriptions, subscribes to the new ids, and creates one
 * provider per id through the injected factory. It announces the provider list on FxStreamsReady
 * once every provider has its first prices. The current providers live in _fxStreamProviders, and
 * the serial disposable holds the readiness subscription. FxStreamProviderFactory must be set
 * before the first refresh.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Extensions;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    internal sealed class FxStreamsSubscriptionService : IFxStreamsSubscriptionService
    {
        private readonly IPriceCurveService _priceCurveService;
        private readonly IAggregatedFxStreamService _aggregatedFxStreamService;
        private readonly IPriceCurveSubscriptionManager _priceCurveSubscriptionManager;
        private bool _disposed;

        /// <summary>
        /// A plain Subject, so observers that subscribe after a readiness notification never
        /// receive it.
        /// </summary>
        private readonly Subject<List<IFxStreamProvider>> _fxStreamsReady = new Subject<List<IFxStreamProvider>>();

        /// <summary>
        /// Assigning a new subscription disposes the previous one, so readiness from an older
        /// refresh cannot fire after a newer refresh.
        /// </summary>
        private readonly SerialDisposable _aggregatedFxStreamDisposable = new SerialDisposable();
        private readonly List<IFxStreamProvider> _fxStreamProviders = new List<IFxStreamProvider>();

        [Inject]
        public IServiceFactory<IFxStreamProvider> FxStreamProviderFactory { get; set; }

        public FxStreamsSubscriptionService(
            IPriceCurveService priceCurveService,
            IAggregatedFxStreamService aggregatedFxStreamService,
            IPriceCurveSubscriptionManager priceCurveSubscriptionManager)
        {
            _priceCurveService = priceCurveService;
            _aggregatedFxStreamService = aggregatedFxStreamService;
            _priceCurveSubscriptionManager = priceCurveSubscriptionManager;
        }

        [ExcludeFromCodeCoverage]
        ~FxStreamsSubscriptionService()
        {
            Dispose(false);
        }

        public void RefreshFxStreams(List<int> ids, IScheduler scheduler)
        {
            // On the first call there is nothing to tear down, so no unsubscribe request is sent.
            if (_fxStreamProviders.Count > 0)
            {
                RemoveFxStreams();
            }

            // Duplicate ids are passed through as given and produce one provider per occurrence.
            _priceCurveService.SubscribeToFxCurves(ids);

            InitializeStreams(ids, scheduler);
        }

        // ReSharper disable once UnusedMemberInSuper.Global
        public IObservable<List<IFxStreamProvider>> FxStreamsReady => _fxStreamsReady.AsObservable();

        private void InitializeStreams(List<int> ids, IScheduler scheduler)
        {
            // ToList builds the providers once, so the same instances are stored, aggregated and
            // announced; a lazy query would create new providers each time it is enumerated.
            List<IFxStreamProvider> streams = ids.Select(id => GetFxStreamProvider(id, scheduler)).ToList();

            _fxStreamProviders.AddRange(streams);

            // Announces the local list captured for this refresh rather than the shared field.
            _aggregatedFxStreamDisposable.Disposable = _aggregatedFxStreamService.FxStreamsAvailable(streams)
                .Subscribe(_ => _fxStreamsReady.OnNext(streams));
        }

        private IFxStreamProvider GetFxStreamProvider(int id, IScheduler scheduler)
        {
            IFxStreamProvider fxStreamProvider = FxStreamProviderFactory.Create();
            // Id is set before Initialize, and RemoveFxStreams later reads it to unsubscribe.
            fxStreamProvider.Id = id;

            IObservable<DataContracts.Curve.FxPriceCurve> fxPriceCurve = _priceCurveSubscriptionManager.GetFxCurve(id);

            fxStreamProvider.Initialize(fxPriceCurve, scheduler);

            return fxStreamProvider;
        }

        private void RemoveFxStreams()
        {
            // The ids are gathered before the providers are disposed and the list is cleared.
            List<int> ids = _fxStreamProviders.Select(fx => fx.Id).ToList();

            _priceCurveService.UnsubscribeFromFxCurves(ids);
            _fxStreamProviders.ForEach(fx => fx.Dispose());
            _fxStreamProviders.Clear();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // The readiness subscription is detached before the providers are torn down; the
                // finalizer path does neither step, so curves are not unsubscribed without an
                // explicit Dispose.
                _aggregatedFxStreamDisposable.Dispose();
                RemoveFxStreams();
            }

            _disposed = true;
        }
    }
}
