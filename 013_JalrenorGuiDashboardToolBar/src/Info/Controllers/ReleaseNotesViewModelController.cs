/*
 * Shows the Info panel on toolbar request. For network deployments it also shows release notes
 * once per new package version, then removes an older ClickOnce install. When settings load, the
 * stored dashboard version is compared with the running package. A match goes straight to the
 * ClickOnce check, while a mismatch displays release notes, saves the new version and defers the
 * check until the panel is closed. Uninstall work runs on the task pool, its results are handled
 * on the dispatcher, and failures surface through the injected dialog service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Services;
using Jalrenor.Gui.Dashboard.ToolBar.Info.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using Windows.ApplicationModel;
using Unit = System.Reactive.Unit;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;

internal sealed class ReleaseNotesViewModelController : IReleaseNotesViewModelController
{
    private readonly IInfoToolBarService _infoToolBarService;
    private readonly IReleaseNotesUriProvider _releaseNotesUriProvider;
    private readonly IDashboardSettingsService _dashboardSettingsService;
    private readonly IClickOnceUninstallService _clickOnceUninstallService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// Holds the uninstall subscription apart from the composite; Dispose releases it along with
    /// the others.
    /// </summary>
    private IDisposable _clickOnceUninstallDisposable;
    private bool _disposed;

    public ReleaseNotesViewModel ViewModel { get; } = new ReleaseNotesViewModel();

    public ReleaseNotesViewModelController(IInfoToolBarService infoToolBarService,
        IReleaseNotesUriProvider releaseNotesUriProvider,
        IPackageInfoProvider packageInfoProvider,
        IDashboardSettingsService dashboardSettingsService, 
        IClickOnceUninstallService clickOnceUninstallService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory logger)
    {
        _log = logger.Create(GetType().Name);
        _infoToolBarService = infoToolBarService;
        _releaseNotesUriProvider = releaseNotesUriProvider;
        _dashboardSettingsService = dashboardSettingsService;
        _clickOnceUninstallService = clickOnceUninstallService;
        _schedulerProvider = schedulerProvider;

        ViewModel.CloseInfoCommand = new DelegateCommand(CloseReleaseNotes);
        ViewModel.DisplayVersion = packageInfoProvider.PackageVersionString;

        _infoToolBarService.ShowInfo
            .Subscribe(_ => ShowInfo())
            .AddTo(_disposables);

        // Non-network deployments stop here, so they never auto-show release notes or look for a
        // ClickOnce install.
        if (!packageInfoProvider.IsNetworkDeployment)
            return;

        // Every true emission repeats the version check; GetVersion runs on the thread delivering
        // the emission, and the handler then runs on the dispatcher.
        _dashboardSettingsService.DashboardSettingsLoaded
            .SubscribeOn(_schedulerProvider.TaskPool)
            .Where(loaded => loaded)
            .Select(_ => _dashboardSettingsService.GetVersion())
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(settingsVersion => OnDashboardSettingsVersion(settingsVersion, packageInfoProvider.PackageVersion))
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~ReleaseNotesViewModelController()
    {
        Dispose(false);
    }

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; }

    private void OnDashboardSettingsVersion(DashboardVersion dashboardVersion, PackageVersion packageVersion)
    {
        if (null != dashboardVersion && CompareVersions(packageVersion, dashboardVersion))
        {
            CheckIfClickOnceInstalled();
            return;
        }

        // Subscribed before the notes are opened, so the first later change of ShowInfo to false,
        // such as closing through the command, triggers the ClickOnce check exactly once.
        ViewModel.ObservePropertyChanged(vm => vm.ShowInfo)
            .Where(vm => !vm.ShowInfo)
            .Take(1)
            .Subscribe(
                _ =>
                {
                    CheckIfClickOnceInstalled();
                })
            .AddTo(_disposables);

        ShowReleaseNotes();
        // Saving the package version sends the next start with the same version down the match
        // branch above.
        _dashboardSettingsService.UpdateVersion(packageVersion);
    }

    /// <summary>
    /// True only when all four parts match; any single difference counts as a new version.
    /// </summary>
    private static bool CompareVersions(PackageVersion version, DashboardVersion dashboardVersion)
    {
        return version.Major == dashboardVersion.Major
               && version.Minor == dashboardVersion.Minor
               && version.Build == dashboardVersion.Build
               && version.Revision == dashboardVersion.Revision;
    }

    private void ShowInfo()
    {
        try {
            // A null URI leaves the panel as it is; otherwise the page is set, the panel opened
            // and the toolbar service told it is open, with any exception only logged.
            if (null == _releaseNotesUriProvider.InfoHomeUri)
                return;

            ViewModel.DisplayUri = _releaseNotesUriProvider.InfoHomeUri;
            ViewModel.ShowInfo = true;
            _infoToolBarService.SetInfoOpenState(true);
        }
        catch (Exception ex) {
           _log.Error("Failed to Show Info : " + ex.Message);
        }
    }

    private void ShowReleaseNotes()
    {
        try {
            if (null == _releaseNotesUriProvider.ReleaseNotesUri)
                return;

            ViewModel.DisplayUri = _releaseNotesUriProvider.ReleaseNotesUri;
            ViewModel.ShowInfo = true;
            _infoToolBarService.SetInfoOpenState(true);
        }
        catch (Exception ex) {
            _log.Error("Failed to Show Release Notes : " + ex.Message);
        }
    }

    /// <summary>
    /// Besides closing the panel, setting ShowInfo to false is what fires a pending ClickOnce check
    /// from OnDashboardSettingsVersion.
    /// </summary>
    private void CloseReleaseNotes()
    {
        ViewModel.ShowInfo = false;
        _infoToolBarService.SetInfoOpenState(false);
    }

    private void CheckIfClickOnceInstalled()
    {
        _log.Info("Checking for existing Click Once Installation");
        if (!_clickOnceUninstallService.CheckIfClickOnceInstalled())
            return;

        _log.Info("Click Once installation detected");
        // Uninstall runs on the task pool; both a false result and an error end in the failure
        // dialog.
        _clickOnceUninstallDisposable = _clickOnceUninstallService.Uninstall(_schedulerProvider.TaskPool)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(OnClickOnceUninstall, _ => { ShowClickOnceUninstallFailed(); });
    }

    private void OnClickOnceUninstall(bool success)
    {
        if (success)
        {
            // A successful uninstall is confirmed by checking again; if the install is still
            // detected, neither a notification nor a dialog is shown.
            if (!_clickOnceUninstallService.CheckIfClickOnceInstalled())
                PopupNotificationService.SendPopupNotification("Old version of JALRENOR Dashboard",
                    "has been removed");
        }
        else
            ShowClickOnceUninstallFailed();
    }

    private void ShowClickOnceUninstallFailed()
    {
        var args = new ErrorMessageDialogArgs("JALRENOR Dashboard Uninstall Failed",
            new []
            {
                "There has been an error attempting to uninstall the old version of JALRENOR Dashboard",
                "This should not impact the running of the latest installation"
            }, true);

        ErrorMessageDialogService.ShowDialog(args);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// An explicit disposal releases both the composite and the separately held uninstall
    /// subscription; the finalizer path and repeat calls release nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing) {
            _disposables.Dispose();
            _clickOnceUninstallDisposable?.Dispose();
        }
        _disposed = true;
    }
}
