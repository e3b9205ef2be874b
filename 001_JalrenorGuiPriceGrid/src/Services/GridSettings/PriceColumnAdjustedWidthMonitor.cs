/*
 * Reports column width changes by emitting the whole column list whenever any column's
 * AdjustedWidth changes. The output is throttled, so a burst of resizes yields one emission after
 * the interval passes quietly. Each subscriber gets its own per-column subscriptions, which are
 * released when it unsubscribes, and an empty list never emits.
 */
namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal class PriceColumnAdjustedWidthMonitor : IPriceColumnAdjustedWidthMonitor
{
    public IObservable<IList<ColumnInfo>> ObserveColumnsAdjustedWidth(
        IList<ColumnInfo> columnInfos, TimeSpan throttleInterval, IScheduler scheduler) =>
        Observable.Create<IList<ColumnInfo>>(
                obs =>
                {
                    var disposables = new CompositeDisposable();

                    foreach (var h in columnInfos)
                    {
                        h.ObservePropertyChanged(vm => vm.AdjustedWidth)
                         .Subscribe(_ => obs.OnNext(columnInfos))
                         .AddTo(disposables);
                    }

                    return () =>
                    {
                        disposables.Dispose();
                    };
                })
            .Throttle(throttleInterval, scheduler);
}
