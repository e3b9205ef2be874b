/*
 * Declares a disposable provider with a settable integer Id. It is set up from a price curve
 * observable and a scheduler, and exposes curve points both as a stream and as a settable
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    public interface IFxStreamProvider : IDisposable
    {
        int Id { get; set; }

        void Initialize(IObservable<FxPriceCurve> priceCurve, IScheduler scheduler);

        IObservable<IReadOnlyList<FxCurvePoint>> FxPriceStream { get; }

        IReadOnlyList<FxCurvePoint> FxPrices { get; set; }
    }
}
