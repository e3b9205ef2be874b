/*
 * Declares a disposable service that refreshes FX streams for a list of ids on a given scheduler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    public interface IFxStreamsSubscriptionService : IDisposable
    {
        void RefreshFxStreams(
            List<int> ids,
            IScheduler scheduler);

        /// <summary>
        /// Emits lists of the same provider type that the grid builder and the update service take
        /// as input.
        /// </summary>
        IObservable<List<IFxStreamProvider>> FxStreamsReady { get; }
    }
}
