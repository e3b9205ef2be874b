/*
 * Starts the dashboard once the single-instance check reports a result. Initialize subscribes to
 * the mutex status and waits for its first non-null value. It then either loads settings and
 * starts services before calling the initialized callback, or calls the duplicate-instance
 * callback instead. The four services arrive by property injection and must be set before
 * Initialize runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application;

/// <summary>
///     Coordinates the singleton instance checking service, the settings services
///     and the month end reset notification service to get the application up and running.
/// </summary>
public sealed class ApplicationStartupService : IApplicationStartupService
{
    private IDisposable? _disposable;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~ApplicationStartupService()
    {
        Dispose(false);
    }

    [Inject]
    public IMutexInstance? MutexInstance { get; set; }

    [Inject]
    public IDashboardSettingsService? DashboardSettingsService { get; set; }

    [Inject]
    public ICurveSettingsService? CurveSettingsService { get; set; }
    
    [Inject]
    public IMonthEndResetNotificationService? MonthEndResetNotificationService { get; set; }

    public void Initialize(Action initialized, Action duplicateInstance)
    {
        // Take(1) means the callbacks run at most once; the subscription is kept so Dispose can
        // cancel it if no status has arrived yet.
        _disposable = MutexInstance!.Status.Where(status => status.HasValue)
                                   .Take(1)
                                   .Select(status => status!.Value)
                                   .Subscribe(status => OnMutexInstanceStatus(status, initialized, duplicateInstance));
    }

    private void OnMutexInstanceStatus(bool status, Action initialized, Action duplicateInstance)
    {
        if (status)
        {
            InitializeServices();
            initialized();
        }
        else
        {
            duplicateInstance();
        }
    }

    private void InitializeServices()
    {
        // Settings are loaded first, then curve settings and month-end notifications are started,
        // all before the initialized callback fires.
        DashboardSettingsService!.LoadSettings();
        CurveSettingsService!.Initialize();
        MonthEndResetNotificationService!.Initialize();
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

        // A finalizer call skips the subscription and only marks the object disposed.
        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
