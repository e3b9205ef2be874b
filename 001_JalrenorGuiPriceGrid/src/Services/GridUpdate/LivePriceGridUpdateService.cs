/*
 * Creates one price-curve monitor per price band and hands each monitor the band's curve, price
 * cells, column info and the one shared update dispatcher. The dispatcher is started after the
 * monitors are attached. DisposeMonitors disposes and forgets every monitor and stops the
 * dispatcher. Dispose does the same cleanup but disposes the dispatcher instead of stopping it.
 * The monitor factory is property-injected, so it must be set before RefreshPriceMonitors runs.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate.Monitors;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal sealed class LivePriceGridUpdateService : ILivePriceGridUpdateService, IDisposable
    {
        private readonly List<ILivePriceCurveMonitor> _monitors = new();
        private readonly IPriceGridUpdateDispatcher _updateDispatcher;
        [Inject]
        public IServiceFactory<ILivePriceCurveMonitor> LivePriceCurveMonitorFactory { get; set; }

        public LivePriceGridUpdateService(IPriceGridUpdateDispatcher updateDispatcher)
        {
            _updateDispatcher = updateDispatcher;
        }

        private bool _disposed = false;

        [ExcludeFromCodeCoverage]
        ~LivePriceGridUpdateService()
        {
            Dispose(false);
        }

        public void RefreshPriceMonitors(IEnumerable<LivePriceBandInfo> priceBands)
        {
            foreach (var priceBandInfo in priceBands)
            {
                var monitor = LivePriceCurveMonitorFactory.Create();
                monitor.MonitorPriceCurve(priceBandInfo.PriceCurve(), 
                                          priceBandInfo.Details().PriceCells(),
                                          priceBandInfo.LivePriceColumnInfo,
                                          _updateDispatcher);
                _monitors.Add(monitor);
            }

            // Start is called after every band's monitor is attached, and it is still called when
            // priceBands is empty.
            _updateDispatcher.Start();
        }

        public void DisposeMonitors()
        {
            _monitors.ForEach(m => m.Dispose());
            _monitors.Clear();

            _updateDispatcher.Stop();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here. The finalizer path only sets the flag and leaves
            // managed members alone.
            if (_disposed) { return; }
            if (disposing)
            {
                _monitors.ForEach(m => m.Dispose());
                _monitors.Clear();

                _updateDispatcher.Dispose();
            }
            _disposed = true;
        }
    }
}
