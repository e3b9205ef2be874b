/*
 * Declares a disposable service that refreshes the curve monitors for a grid from stream
 * providers, row view models and a dispatcher service.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate
{
    public interface IFxPriceGridUpdateService : IDisposable
    {
        /// <summary>
        /// The grid parameter has the same List&lt;FxPriceRowViewModel&gt; type that the grid
        /// builder returns.
        /// </summary>
        void RefreshFxPriceCurveMonitors(
            List<IFxStreamProvider> streamProviders,
            List<FxPriceRowViewModel> grid,
            IDispatcherExecutionService dispatcherExecutionService);
    }
}
