/*
 * Shows or hides the month-end-roll toolbar according to the current user. Attach subscribes to
 * the curve control service's user stream, skips null users, takes IsEomRoll and sets ShowToolBar
 * on the dispatcher scheduler. Dispose ends that subscription.
 */
using System;
using System.Reactive.Linq;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public sealed class MonthEndRollToolBarService : IMonthEndRollToolBarService
{
    private readonly ICurveControlService _curveControlService;
    private readonly ISchedulerProvider _schedulerProvider;

    private IDisposable _disposable;
    private bool _disposed;

    public MonthEndRollToolBarService(ICurveControlService curveControlService, ISchedulerProvider schedulerProvider)
    {
        _curveControlService = curveControlService;
        _schedulerProvider = schedulerProvider;
    }

    ~MonthEndRollToolBarService()
    {
        Dispose(false);
    }

    public void Attach(MonthEndRollToolBarViewModel toolBar)
    {
        _disposable = _curveControlService.CurrentUser
            .Where((User user) => user is not null)
            .Select((User user) => user.IsEomRoll)
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(isEomRoll =>
            {
                toolBar.ShowToolBar = isEomRoll;
            });
    }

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

        // Only an explicit Dispose releases the subscription; the finalizer path just marks the
        // instance disposed.
        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
