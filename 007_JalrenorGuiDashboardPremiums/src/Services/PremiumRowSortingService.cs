using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Keeps one grid's rows ordered by threshold, rows with no threshold last. RowsSorted emits the
/// reordered list only when a threshold change really changes the order, because each emission
/// rebinds the grid.
/// </summary>
internal sealed class PremiumRowSortingService : IPremiumRowSortingService
{
    private readonly Subject<IList<IPremiumThresholdItem>> _rowsSorted = new();
    private readonly SerialDisposable _subscriptions = new();
    private IList<IPremiumThresholdItem> _rows = new List<IPremiumThresholdItem>();

    public IObservable<IList<IPremiumThresholdItem>> RowsSorted => _rowsSorted.AsObservable();

    public void RefreshRows(IList<IPremiumThresholdItem> rows)
    {
        _rows = rows.ToList();
        var subscriptions = new CompositeDisposable();
        foreach (var row in _rows)
        {
            row.ObservePropertyChanged(r => r.Threshold).Subscribe(_ => SortRows()).AddTo(subscriptions);
        }

        _subscriptions.Disposable = subscriptions;
        SortRows();
    }

    private void SortRows()
    {
        var sorted = _rows.OrderBy(r => r.Threshold.HasValue ? 0 : 1).ThenBy(r => r.Threshold).ToList();
        if (sorted.SequenceEqual(_rows))
        {
            return;
        }

        _rows = sorted;
        _rowsSorted.OnNext(sorted);
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
        _rowsSorted.Dispose();
    }
}
