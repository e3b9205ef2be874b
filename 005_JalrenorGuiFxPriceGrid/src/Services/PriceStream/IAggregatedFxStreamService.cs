/*
 * Declares a service that maps a list of stream providers to an observable of Unit, a signal that
 * carries no data.
 */
using System.Collections.Generic;
using System.Reactive;
using Jalrenor.Gui.Fx.PriceGrid.Common;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream
{
    public interface IAggregatedFxStreamService
    {
        System.IObservable<Unit> FxStreamsAvailable(List<IFxStreamProvider> fxStreamProviders);
    }
}
