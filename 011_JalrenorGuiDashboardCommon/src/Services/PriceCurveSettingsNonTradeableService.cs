/*
 * Keeps the latest price curve settings from a provider and, on request, sends a copy of all of
 * them through the update service with the fourth setting flag cleared. Settings arrive on the
 * task pool and are stored under a lock that the copy step also takes, so a copy never sees a
 * half-replaced list. CurveSettingsLoaded reports false until the first non-null settings arrive,
 * and true after that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
    public sealed class PriceCurveSettingsNonTradeableService : IPriceCurveSettingsNonTradeableService
    {
        private readonly IPriceCurveSettingsUpdateService _priceCurveSettingsUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Starts false and only ever receives true, so with DistinctUntilChanged subscribers see
        /// at most false and then true.
        /// </summary>
        private readonly BehaviorSubject<bool> _curveSettingsLoaded = new BehaviorSubject<bool>(false);
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly object _synch = new object();

        private List<PriceCurveSetting> _priceCurveSettings;
        private bool _disposed;

        public PriceCurveSettingsNonTradeableService(
            IPriceCurveSettingsProvider priceCurveSettingsProvider,
            IPriceCurveSettingsUpdateService priceCurveSettingsUpdateService,
            ISchedulerProvider schedulerProvider)
        {
            _priceCurveSettingsUpdateService = priceCurveSettingsUpdateService;
            _schedulerProvider = schedulerProvider;

            // Null pushes are filtered out, so a null from the provider never clears the stored
            // settings.
            priceCurveSettingsProvider.PriceCurveSettings
                .Where(settings => settings != null)
                .ObserveOn(schedulerProvider.TaskPool)
                .Subscribe(OnPriceCurveSettings)
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~PriceCurveSettingsNonTradeableService()
        {
            Dispose(false);
        }

        public IObservable<Unit> SetAllPriceCurveSettingsNonTradeable()
        {
            // This is checked when the method is called, not when the result is subscribed. Before
            // the first settings arrive, or if they were empty, the caller gets a sequence that
            // completes at once and sends no update.
            if (this._priceCurveSettings == null || this._priceCurveSettings.Count == 0)
            {
                return Observable.Empty<Unit>();
            }

            // The non-tradeable copy is built from the settings held at subscription time, and
            // each subscription sends its own update.
            return Observable.Create<Unit>(obs =>
            {
                var newPriceCurveSettings = GetNonTradeablePriceCurveSettings();

                var resultDisposable = _priceCurveSettingsUpdateService
                    .UpdateSettings(_schedulerProvider.TaskPool, newPriceCurveSettings)
                    .Subscribe(obs.OnNext, obs.OnError, obs.OnCompleted);

                // Disposing the returned subscription disposes the inner update subscription.
                return Disposable.Create(() =>
                {
                    resultDisposable.Dispose();
                });
            });
        }

        public IObservable<bool> CurveSettingsLoaded
        {
            get { return _curveSettingsLoaded.DistinctUntilChanged(); }
        }

        private void OnPriceCurveSettings(Dictionary<int, PriceCurveSetting> priceCurveSettings)
        {
            lock (_synch)
            {
                // Only the dictionary values are kept; the int keys are dropped.
                _priceCurveSettings = priceCurveSettings.Values.ToList();
                _curveSettingsLoaded.OnNext(true);
            }
        }

        private List<PriceCurveSetting> GetNonTradeablePriceCurveSettings()
        {
            lock (_synch)
            {
                // Every field of the stored setting is copied except the fourth constructor
                // argument, which is passed as false.
                return _priceCurveSettings
                    .Select(pc =>
                        new PriceCurveSetting(pc.PriceCurveDefinitionId
                            , pc.PublisherId
                            , pc.IsPublishable
                            , false
                            , pc.IsVisible
                            , pc.UseInactivityTimeout
                            , pc.IsExternallySourced
                            , pc.ExternallySourcedInactivityTimeoutMinutes
                            , pc.ParentCurveDefinitionId
                            , pc.Status))
                    .ToList();
            }
        }

        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _disposables?.Dispose();
            }

            _disposed = true;
        }
    }
}
