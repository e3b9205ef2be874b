/*
 * Follows the manual-override curves for one linked curve. SetDetails must run before Initialize,
 * which throws otherwise. Initialize subscribes to all manual overrides and picks the curve whose
 * Id matches the linked curve. Only a curve with a newer timestamp than the last one passes. Each
 * accepted curve is stored as the snapshot and then published.
 */
namespace Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual
{
    using System;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using global::Jalrenor.DataContracts;
    using global::Jalrenor.DataContracts.DerivedCurves;
    using global::Jalrenor.Gui.Common.Extensions;
    using global::Jalrenor.Gui.Common.PriceGrid.Model;
    using global::Jalrenor.Gui.Common.PriceGrid.Services.PriceStream;
    using global::Jalrenor.Gui.Common.Services;
    using global::Jalrenor.ServiceContracts;

    internal sealed class ManualPriceStreamService : IManualPriceStreamService
    {
        private readonly ICurveControlService _curveControlService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        /// <summary>
        /// Seeded with null, so a subscriber gets null before the first manual curve arrives.
        /// </summary>
        private readonly BehaviorSubject<ManualCurveDefinition<MonthlyTenor>> _manualCurve = new (null);
        private readonly CompositeDisposable _disposables = new ();

        /// <summary>
        /// Starts at MinValue, so the first matching curve passes whatever its timestamp.
        /// </summary>
        private DateTime _timeStamp = DateTime.MinValue;
        private PriceCurveDetails _details;
        private bool _disposed;

        public ManualPriceStreamService(
            ICurveControlService curveControlService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _curveControlService = curveControlService;
            _schedulerProvider = schedulerProvider;
        }

        public void SetDetails(PriceCurveDetails details)
        {
            _details = details;
        }

        public PriceCurveDetails GetDetails() => _details;

        public IObservable<ManualCurveDefinition<MonthlyTenor>> ManualCurve => _manualCurve.AsObservable();

        public ManualCurveDefinition<MonthlyTenor> ManualCurveSnapshot
        {
            get;
            set;
        }

        public void Initialize()
        {
            if (_details == null)
            {
                throw new InvalidOperationException("PriceStreamDetails not set");
            }

            _curveControlService.ManualOverrides
                .SubscribeOn(_schedulerProvider.TaskPool)
                .ObserveOn(_schedulerProvider.TaskPool)
                .Select(GetManualCurve)
                .Where(curve => curve != null && curve.Timestamp > _timeStamp)
                .Subscribe(curve =>
                {
                    _log.Info($"Manual Curve [{_details.LinkedCurve}]");
                    // The snapshot and timestamp are set before OnNext, so a subscriber that reads
                    // ManualCurveSnapshot sees the curve being published.
                    ManualCurveSnapshot = curve;
                    _timeStamp = curve.Timestamp;
                    _manualCurve.OnNext(curve);
                }).AddTo(_disposables);
        }

        private ManualCurveDefinition<MonthlyTenor> GetManualCurve(
            System.Collections.Generic.IEnumerable<ManualCurveDefinition<MonthlyTenor>> curves)
        {
            // Returns null when the collection is null or has no matching Id. The Where step then
            // filters that null out.
            return curves?.FirstOrDefault(c => c.Id == _details.LinkedCurve.Id);
        }

        /// <summary>
        /// Only releases the override subscription. There is no finalizer, and the subject is not
        /// completed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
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
            }

            _disposed = true;
        }
    }
}
