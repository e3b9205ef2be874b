/*
 * Sets CanDelete on every row in the list last passed to RefreshRows, once immediately and again
 * after each IsDeleted change; a new RefreshRows drops the previous list's subscriptions.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Rows may be deleted while more than one row is not deleted, so one row always remains.
/// </summary>
internal sealed class PremiumRowsDeleteEnabledService : IPremiumRowsDeleteEnabledService
{
    private readonly SerialDisposable _subscriptions = new();

    public void RefreshRows(IList<IPremiumThresholdItem> premiums)
    {
        var rows = premiums.ToList();
        var subscriptions = new CompositeDisposable();
        foreach (var row in rows)
        {
            row.ObservePropertyChanged(r => r.IsDeleted).Subscribe(_ => SetCanDelete(rows)).AddTo(subscriptions);
        }

        _subscriptions.Disposable = subscriptions;
        SetCanDelete(rows);
    }

    private static void SetCanDelete(IList<IPremiumThresholdItem> rows)
    {
        // Example: three rows with one deleted gives 2 > 1, so true. Deleting a second leaves 1,
        // so every row, including the deleted ones, gets false.
        var canDelete = rows.Count(r => !r.IsDeleted) > 1;
        foreach (var row in rows)
        {
            row.CanDelete = canDelete;
        }
    }

    public void Dispose() => _subscriptions.Dispose();
}
