/*
 * Keeps one column's price cells in step with a live price curve. The transformer writes each
 * non-null curve into the cells, and the cells are then queued on the update dispatcher for
 * display. After that, the column's average and spread prices are recalculated. The subscription
 * lasts until Dispose.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;

using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.PriceGrid.Services.GridSummary;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate.Monitors
{
    internal sealed class LivePriceCurveMonitor : ILivePriceCurveMonitor, IDisposable
    {
        private readonly IPriceCurveTransformer _priceCurveTransformer;
        private readonly IAveragePriceCalculator _averagePriceCalculator;
        private readonly ISpreadPriceCalculator _spreadPriceCalculator;
        /// <summary>
        /// Holds the subscription created by MonitorPriceCurve. It is released only by an explicit
        /// Dispose.
        /// </summary>
        private IDisposable? _disposable;
        private bool _disposed;

        public LivePriceCurveMonitor(IPriceCurveTransformer priceCurveTransformer, IAveragePriceCalculator averagePriceCalculator, ISpreadPriceCalculator spreadPriceCalculator)
        {
            _priceCurveTransformer = priceCurveTransformer;
            _averagePriceCalculator = averagePriceCalculator;
            _spreadPriceCalculator = spreadPriceCalculator;
        }

        public void MonitorPriceCurve(IObservable<PriceCurve> priceCurve, IReadOnlyList<PriceCellViewModel> priceCells, ColumnInfo columnInfo, IPriceGridUpdateDispatcher dispatcher)
        {
            _disposable = priceCurve
                .Where(curve => curve is not null)
                .Subscribe(curve =>
                {
                    // This must run first, because it sets the MidPriceServer values that the
                    // average calculation reads.
                    _priceCurveTransformer.UpdatePriceCellsFromPriceCurve(priceCells, curve);
                    dispatcher.SchedulePriceCellUpdates(priceCells);
                    _averagePriceCalculator.Calculate(columnInfo);
                    _spreadPriceCalculator.Calculate(columnInfo);
                });
        }

        [ExcludeFromCodeCoverage]
        ~LivePriceCurveMonitor()
        {
            Dispose(false);
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do nothing.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _disposable?.Dispose();
            }
            _disposed = true;
        }
        #endregion Dispose
    }
}
