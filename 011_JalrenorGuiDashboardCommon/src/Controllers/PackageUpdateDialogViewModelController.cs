/*
 * Checks for a newer application package every hour and shows an update dialog whose command shuts
 * the application down. The check runs only when the package info provider reports a network
 * deployment. It uses an hourly timer on the task pool and skips ticks while the dialog is already
 * shown or while the local time is inside the disabled window. Check errors are logged and the
 * whole chain resubscribes. Available or Required opens the dialog. Disposing stops the timer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.ServiceContracts;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controllers
{
    internal sealed class PackageUpdateDialogViewModelController : IPackageUpdateDialogViewModelController
    {
        private readonly IApplicationShutdownService _applicationShutdownService;
        private readonly ILogger _log;
        private readonly IPackageUpdateTimeWindow _packageUpdateTimeWindow;
        private readonly IDisposable _checkUpdateDisposable;
        private bool _disposed;

        public PackageUpdateDialogViewModel ViewModel { get; } = new PackageUpdateDialogViewModel();

        public PackageUpdateDialogViewModelController(
            IPackageInfoProvider packageInfoProvider,
            ICheckPackageUpdatesService checkPackageUpdatesService,
            IApplicationShutdownService applicationShutdownService,
            IPackageUpdateTimeWindow packageUpdateTimeWindow,
            ILocalTimeProvider localTimeProvider,
            ISchedulerProvider  schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _applicationShutdownService = applicationShutdownService;
            _packageUpdateTimeWindow = packageUpdateTimeWindow;
            _log = loggerFactory.Create(GetType().Name);

            ViewModel.CloseApplicationCommand = new DelegateCommand(OnCloseCommand);

            // Without network deployment no timer is created and _checkUpdateDisposable stays
            // null, which Dispose handles with ?. .
            if (!packageInfoProvider.IsNetworkDeployment) return;

            // The first tick comes one hour after construction, not immediately. Switch drops an
            // unfinished check when a newer one starts. Do only logs errors, and Retry
            // resubscribes to the whole chain, so after an error the hourly interval starts again
            // from zero.
            _checkUpdateDisposable = Observable.Interval(
                    TimeSpan.FromHours(1),
                    schedulerProvider.TaskPool)

                .Where(_ => !ViewModel.ShowDialog && IsOutsideDisabledTimeWindow(localTimeProvider.LocalTime))
                .Select(_ => checkPackageUpdatesService.GetPackageUpdateAvailability())
                .Switch()
                .Do(_ => { }, ex => _log.Info($"Package update check error: {ex.Message}"))
                .Retry()
                .Subscribe(OnPackageUpdateAvailability);
        }

        [ExcludeFromCodeCoverage]
        ~PackageUpdateDialogViewModelController() => Dispose(false);

        /// <summary>
        /// The window includes both ends. With a window of 02:00 to 04:00, checks at 02:00, 03:30
        /// and 04:00 are skipped. If DisableStartTime is later than DisableEndTime, no time passes
        /// both tests, so no tick is skipped.
        /// </summary>
        private bool IsOutsideDisabledTimeWindow(TimeOnly localTime)
        {
            _log.Info($"Package Update Time Window Check : Local Time [{localTime}] ," +
                      $" Window [{_packageUpdateTimeWindow.DisableStartTime} - {_packageUpdateTimeWindow.DisableEndTime}]");

            var inTimeWindow = localTime >= _packageUpdateTimeWindow.DisableStartTime &&
                               localTime <= _packageUpdateTimeWindow.DisableEndTime;

            return !inTimeWindow;
        }

        private void OnPackageUpdateAvailability(Windows.ApplicationModel.PackageUpdateAvailability result)
        {
            _log.Info($"Checking for Package Updates...");

            // NoUpdates is only logged. Any other value matches no case and leaves the dialog as
            // it is.
            switch (result)
            {
                case Windows.ApplicationModel.PackageUpdateAvailability.Available:
                case Windows.ApplicationModel.PackageUpdateAvailability.Required:
                    _log.Info("New Package Update Detected");
                    ViewModel.ShowDialog = true;
                    break;

                case Windows.ApplicationModel.PackageUpdateAvailability.NoUpdates:
                    _log.Info($"No Package Updates");
                    break;
            }
        }

        /// <summary>
        /// Declared async void so it can be a DelegateCommand action. Its only effect is awaiting
        /// the shutdown service.
        /// </summary>
        private async void OnCloseCommand() => await _applicationShutdownService.Shutdown().ConfigureAwait(false);

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Guarded by _disposed. The timer subscription is released only on an explicit Dispose,
        /// not from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing) _checkUpdateDisposable?.Dispose();
            _disposed = true;
        }
    }
}
