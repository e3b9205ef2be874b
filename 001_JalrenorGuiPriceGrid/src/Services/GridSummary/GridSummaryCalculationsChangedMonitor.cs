/*
 * Merges change notifications from a set of columns into one stream and emits them in time-sliced
 * batches. A column appears again whenever its AveragePrice or SpreadPrice changes, so one batch
 * can hold the same column more than once. Intervals with no notifications are dropped.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary
{
    internal sealed class GridSummaryCalculationsChangedMonitor : IGridSummaryCalculationsChangedMonitor
    {
        public IObservable<IList<ColumnInfo>> ObserveColumnCalculations(IList<ColumnInfo> columnInfos, TimeSpan bufferInterval, IScheduler scheduler)
        {
            return ObserveColumnInfos(columnInfos)
                .Buffer(bufferInterval, scheduler)
                .Where(ci => ci.Any());
        }

        private static IObservable<ColumnInfo> ObserveColumnInfos(IList<ColumnInfo> columnInfos)
        {
            return Observable.Create<ColumnInfo>(obs =>
            {
                CompositeDisposable disposable = new CompositeDisposable();
                foreach (var ci in columnInfos)
                {
                    // StartWith puts every column into the first batch, even before any of its
                    // values has changed.
                    ci.ObservePropertiesChanged(columnInfo => columnInfo.AveragePrice, columnInfo => columnInfo.SpreadPrice)
                        .StartWith(ci)
                        .Subscribe(obs.OnNext)
                        .AddTo(disposable);
                }
                // Disposing the outer subscription tears down every per-column subscription
                // collected above.
                return () => disposable.Dispose();
            });
        }
    }
}
