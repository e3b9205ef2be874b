/*
 * Declares a disposable monitor whose setup takes an observable of curve point lists, the price
 * cells it targets and a dispatcher service.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate
{
    public interface IFxPriceCurveMonitor : IDisposable
    {
        /// <summary>
        /// The prices arrive here as a stream, while the cell update service receives a single
        /// snapshot list.
        /// </summary>
        void Initialize(
            IObservable<IReadOnlyList<FxCurvePoint>> fxPrices,
            List<FxPriceCellViewModel> priceCells,
            IDispatcherExecutionService dispatcherExecutionService);
    }
}
