using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// A row may be added while every row that is not deleted has a threshold and is valid, so at most
/// one blank row is open at a time. The callback gets the answer now and after each row change.
/// </summary>
internal sealed class PremiumRowsAddEnabledService : IPremiumRowsAddEnabledService
{
    private readonly SerialDisposable _subscriptions = new();

    public void RefreshRows(IList<IPremiumThresholdItem> premiums, Action<bool> action)
    {
        var rows = premiums.ToList();
        var subscriptions = new CompositeDisposable();
        foreach (var row in rows)
        {
            row.ObservePropertiesChanged(r => r.Threshold, r => r.IsValid, r => r.IsDeleted)
                .Subscribe(_ => action(CanAdd(rows))).AddTo(subscriptions);
        }

        _subscriptions.Disposable = subscriptions;
        action(CanAdd(rows));
    }

    private static bool CanAdd(IEnumerable<IPremiumThresholdItem> rows) =>
        rows.Where(r => !r.IsDeleted).All(r => r.Threshold.HasValue && r.IsValid);

    public void Dispose() => _subscriptions.Dispose();
}
