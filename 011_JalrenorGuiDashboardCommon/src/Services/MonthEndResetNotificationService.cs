/*
 * Shows a popup when the month end roll prices for the latest current or upcoming roll month have
 * been reset, but only for users who are EOM roll users or admins. Nothing is watched until
 * Initialize is called. Initialize pairs the latest non-null user with the latest non-null roll
 * status list, and each pairing for a qualifying user is checked by OnHistoryUpdates. Dispose ends
 * the subscription; called before Initialize, it has nothing to end.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services;

public sealed class MonthEndResetNotificationService : IMonthEndResetNotificationService
{
    private readonly ICurveControlService _curveControlService;

    private readonly IPopupNotificationService _popupNotificationService;
    private readonly ICurrentBusinessDateProvider _currentBusinessDateProvider;
    private IDisposable _disposable;

    public MonthEndResetNotificationService(
        ICurveControlService curveControlService,
        IPopupNotificationService popupNotificationService,
        ICurrentBusinessDateProvider currentBusinessDateProvider)
    {
        _curveControlService = curveControlService;
        _popupNotificationService = popupNotificationService;
        _currentBusinessDateProvider = currentBusinessDateProvider;
    }

    public void Initialize()
    {
        // once login and history have been obtained start monitoring for updates
        var user = _curveControlService.CurrentUser.Where(user => user != null);
        // Skip(1) drops the first non-null status list, so only later updates can raise a popup.
        var history = _curveControlService
            .MonthEndRollStatusOnUpdate.Where(d => d != null).Skip(1);

        // CombineLatest emits nothing until both a user and a status list have arrived; after
        // that, a change to either rechecks the latest pair.
        _disposable = user
            .CombineLatest(history, (u, h) => new { User = u, History = h })
            .Where(o => o.User.IsEomRoll || o.User.IsAdmin)
            .Select(o => o.History)
            .Subscribe(OnHistoryUpdates);
    }

    private void OnHistoryUpdates(System.Collections.Generic.IEnumerable<MonthEndRollStatus> statusList)
    {
        // Keeps only roll months on or after the current business date and takes the one furthest
        // ahead.
        var upcomingEom = statusList
            .Where(h => h.RollMonth >= _currentBusinessDateProvider.CurrentDate.ToDateOnly())
            .MaxBy(h => h.RollMonth);

        // The property pattern also fails on null, so only a Reset status on that chosen entry
        // sends the popup.
        if (upcomingEom is not { RollStatus: RollStatus.Reset })
        {
            return;
        }

        _popupNotificationService.SendPopupNotification(
            "Month End Roll Prices Has Been Reset");
    }

    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~MonthEndResetNotificationService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
