/*
 * Turns one raw price-curve observable into a throttled stream of curve-point lists. Initialize
 * samples the source at most once per second on the given scheduler, drops null curves, and
 * flattens the monthly tenor, bid and ask arrays into FxCurvePoint lists. Each result is cached in
 * FxPrices and pushed through a BehaviorSubject that new subscribers receive at once. Nothing is
 * published until Initialize is called, and disposal ends the source subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    internal sealed class FxStreamProvider : IFxStreamProvider
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        /// <summary>
        /// Seeded with null, so subscribers receive null until the first curve arrives and must
        /// filter it out.
        /// </summary>
        private readonly BehaviorSubject<IReadOnlyList<FxCurvePoint>> _fxPriceStream =
            new BehaviorSubject<IReadOnlyList<FxCurvePoint>>(null);

        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~FxStreamProvider()
        {
            Dispose(false);
        }

        public void Initialize(IObservable<FxPriceCurve> priceCurve, IScheduler scheduler)
        {
            // Sample forwards only the latest curve in each 1000 ms window; intermediate curves
            // are dropped, and a window with no new curve emits nothing.
            priceCurve.Sample(TimeSpan.FromMilliseconds(1000), scheduler)
                .Where(curve => curve != null)
                .Select(curve => Transform(curve.MonthlyPrices))
                .Subscribe(fxPrices =>
                {
                    // FxPrices is set before OnNext, so subscribers that read the property in
                    // their handler see the new list.
                    FxPrices = fxPrices;
                    _fxPriceStream.OnNext(fxPrices);
                }).AddTo(_disposables);

        }

        public int Id { get; set; }

        public IObservable<IReadOnlyList<FxCurvePoint>> FxPriceStream => _fxPriceStream.AsObservable();

        public IReadOnlyList<FxCurvePoint> FxPrices { get; set; }

        private static List<FxCurvePoint> Transform(TenorPrices<MonthlyTenor> tenorPrices)
        {
            var fxPrices = new List<FxCurvePoint>();
            // If tenorPrices or Tenors is null, the lifted comparison is false and the method
            // returns an empty list; the bid and ask lists are indexed in step with Tenors.
            for (int i = 0; i < tenorPrices?.Tenors?.Count; ++i)
            {
                MonthlyTenor tenor = tenorPrices.Tenors[i];
                double? bidPrice = tenorPrices.BidPrices[i];
                double? askPrice = tenorPrices.AskPrices[i];
                var curvePoint = new FxCurvePoint(tenor, bidPrice, askPrice);

                fxPrices.Add(curvePoint);
            }

            return fxPrices;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Running it twice does nothing; the finalizer path passes false and skips the managed
        /// subscriptions.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _disposables.Dispose();
            } 

            _disposed = true;
        }
    }
}
