/*
 * Declares a disposable service that builds the FX price grid from a list of curve definitions and
 * a dispatcher service, and exposes an observable of FxPriceGridArgs.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Common;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder
{
    public interface IFxGridRefreshService : System.IDisposable
    {
        void BuildFxPriceGrid(IList<FxCurveDefinition> fxCurveDefinitions, IDispatcherExecutionService dispatcherExecutionService);

        System.IObservable<FxPriceGridArgs> FxGridInitialized { get; }
    }
}
