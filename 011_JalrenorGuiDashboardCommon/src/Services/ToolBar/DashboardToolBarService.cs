/*
 * Manages the dashboard toolbar's add button and its enabled state. Attach creates the add command
 * and subscribes to two streams: navigation enablement, copied into ToolBarEnabled, and dashboard
 * settings, which recompute whether a free page number remains. Running the command picks the
 * lowest unused page from 1 to MaxDashboards and asks the settings service to add a price
 * dashboard there. Both subscriptions live in one CompositeDisposable that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public sealed class DashboardToolBarService : IDashboardToolBarService
{
    /// <summary>
    /// Page numbers run from 1 through this value; once all are taken, GetNextPageNumber returns 0.
    /// </summary>
    private const int MaxDashboards = 10;

    private readonly IDashboardSettingsService _dashboardSettingsService;
    private readonly INavigationMenuEnabledService _navigationMenuEnabledService;
    private readonly CompositeDisposable _disposables = new();

    private DashboardToolBarViewModel _toolBar;
    private bool _canAddDashboard;
    private bool _disposed;

    public DashboardToolBarService(IDashboardSettingsService dashboardSettingsService, INavigationMenuEnabledService navigationMenuEnabledService)
    {
        _dashboardSettingsService = dashboardSettingsService;
        _navigationMenuEnabledService = navigationMenuEnabledService;
    }

    public void Attach(DashboardToolBarViewModel toolBar)
    {
        ArgumentNullException.ThrowIfNull(toolBar);

        _toolBar = toolBar;
        _toolBar.AddDashboardCommand = new DelegateCommand(AddNewDashboard, () => _canAddDashboard);

        _navigationMenuEnabledService.NavigationEnabled
            .Subscribe((bool value) => _toolBar.ToolBarEnabled = value)
            .AddTo(_disposables);

        _dashboardSettingsService.DashboardSettings
        .Where(settings => settings != null)
        .Select((DashboardSettingsCollection settings) => HasAvailableDashboards(settings.DashboardSettings))
        .Subscribe((bool value) =>
        {
            _canAddDashboard = value;
            _toolBar.AddDashboardCommand.RaiseCanExecuteChanged();
        })
        .AddTo(_disposables);
    }

    private void AddNewDashboard()
    {
        // Reads the settings at the moment the command runs rather than using the last streamed
        // value.
        int pageNumber = GetNextPageNumber(_dashboardSettingsService.DashboardSettingsSnapshot());

        _dashboardSettingsService.AddDashboard(pageNumber, Headers.PriceDashboard);
    }

    private static int GetNextPageNumber(IEnumerable<DashboardSettings> settings)
    {
        IEnumerable<int> pages = Enumerable.Range(1, MaxDashboards);
        IEnumerable<int> usedPages = settings.Select((DashboardSettings s) => s.PageNumber);
        // Example: with pages 1, 2 and 4 in use, pages 3 and 5 through 10 are free, so 3 is
        // returned; used numbers outside 1 to 10 have no effect.
        int[] freePages = pages.Except(usedPages).ToArray();

        return freePages.Length == 0 ? 0 : freePages.First();
    }

    private static bool HasAvailableDashboards(IList<DashboardSettings> settings)
        => settings.Count == 0 || GetNextPageNumber(settings) != 0;

    [ExcludeFromCodeCoverage]
    ~DashboardToolBarService()
    {
        Dispose(false);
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

        // Subscriptions are released only on an explicit Dispose; the finalizer path just marks
        // the instance disposed.
        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
