/*
 * Reports which columns show a summary. Create emits the column whose ShowSummary changed, and
 * ObserveColumnsShowSummary throttles those emissions and then yields the columns with ShowSummary
 * set.
 */
namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

internal class PriceColumnsShowSummaryMonitor : IPriceColumnsShowSummaryMonitor
{
    public IObservable<IEnumerable<ColumnInfo>> ObserveColumnsShowSummary(
        IList<ColumnInfo> columnInfos, TimeSpan throttleInterval, IScheduler scheduler) =>
        Create(columnInfos)
            .Throttle(throttleInterval, scheduler)
            .Select(_ => columnInfos.Where(ci => ci.ShowSummary));

    public static IObservable<ColumnInfo> Create(IList<ColumnInfo> columnInfos) =>
        Observable.Create<ColumnInfo>(
            obs =>
            {
                var disposables = new CompositeDisposable();

                foreach (var e in columnInfos)
                {
                    e.ObservePropertyChanged(vm => vm.ShowSummary)
                        .Subscribe(obs.OnNext)
                        .AddTo(disposables);
                }

                return () =>
                {
                    disposables.Dispose();
                };
            });
}
