/*
 * Saves the order of price bands for a page. It merges AdjustedVisibleIndex changes from every
 * band into one signal and waits for a one-second quiet spell. It then saves a map from each
 * band's LinkedCurve to its current index. The SerialDisposable keeps only the latest watch, so a
 * new call to MonitorBandIndexChanges stops the old one.
 */
using System.Diagnostics.CodeAnalysis;
namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal sealed class PriceBandVisibleIndexService(IDashboardSettingsService dashboardSettingsService) : IPriceBandVisibleIndexService
{
    private readonly IDashboardSettingsService _dashboardSettingsService = dashboardSettingsService;

    private readonly SerialDisposable _disposable = new();
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~PriceBandVisibleIndexService() => Dispose(false);

    public void MonitorBandIndexChanges(
        IList<IPriceBandHeaderInfo> bandInfos,
        int pageNumber,
        IScheduler scheduler)
    {
        var indexChanges = ObserveBandIndices(bandInfos);

        _disposable.Disposable =
            indexChanges
                .Throttle(TimeSpan.FromSeconds(1), scheduler)
                .Select(_ => GetIndexLookup(bandInfos))
                .Subscribe(lookup => _dashboardSettingsService.UpdateBandVisibleIndexSettings(lookup, pageNumber));
    }

    private static IObservable<Unit> ObserveBandIndices(
        IEnumerable<IPriceBandHeaderInfo> bandInfos)
    {
        return Observable.Create<Unit>(
            obs =>
            {
                var disposables = new CompositeDisposable();

                foreach (var h in bandInfos)
                {
                    h.ObservePropertyChanged(vm => vm.AdjustedVisibleIndex)
                     .Subscribe(_ => obs.OnNext(Unit.Default))
                     .AddTo(disposables);
                }

                return () =>
                {
                    disposables.Dispose();
                };
            });
    }

    private static Dictionary<LinkedCurve, int> GetIndexLookup(
        IEnumerable<IPriceBandHeaderInfo> bandInfos) =>
        bandInfos.ToDictionary(
            bi => bi.LinkedCurve,
            bi => bi.AdjustedVisibleIndex);

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            _disposable.Dispose();
        }
        _disposed = true;
    }
}
