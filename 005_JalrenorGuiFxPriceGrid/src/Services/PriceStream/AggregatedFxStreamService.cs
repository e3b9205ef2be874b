/*
 * Emits a single Unit and then completes once every provider has published its first non-null
 * price list. It takes the first non-null value from each stream and zips them, which skips the
 * null that each BehaviorSubject starts with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Fx.PriceGrid.Common;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    internal class AggregatedFxStreamService : IAggregatedFxStreamService
    {
        public IObservable<Unit> FxStreamsAvailable(List<IFxStreamProvider> fxStreamProviders)
        {
            return fxStreamProviders.Select(p => p.FxPriceStream)
                .Select(stream => stream.Where(curve => curve != null).Take(1))
                .Zip()
                .Select(_ => Unit.Default);
        }
    }
}
