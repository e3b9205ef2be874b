/*
 * Turns the run states of two hub connections into the state of a connection dialog view model,
 * and lets the user restart the connections or shut the application down. Nothing is tracked until
 * the startup monitor reports Connected. After that, the non-Closed run states of the admin API
 * and curve publisher services are combined and handled on the dispatcher. Each combined pair
 * either switches the dialog to its out-of-retries view, which also ends every subscription, or
 * updates the retry view. The two commands on the view model are bound in the constructor, and the
 * restart command's enabled state is driven by the run-state updates.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.ServiceContracts;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controllers
{
    public sealed class ConnectionRunStateController : IConnectionRunStateController, IDisposable
    {
        public ConnectionRunStateViewModel ViewModel { get; } = new();

        private readonly IAdminApiConnectionService _adminApiConnectionService;
        private readonly ICurvePublisherConnectionService _curvePublisherConnectionService;
        private readonly IApplicationShutdownService _applicationShutdownService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;

        private bool _disposed;
        /// <summary>
        /// Holds the startup subscription and the run-state subscription, so that disposing it
        /// stops all updates; it becomes null once connections are exceeded or the controller is
        /// disposed.
        /// </summary>
        private CompositeDisposable _disposables = new ();

        public ConnectionRunStateController(
            IConnectionStartupMonitor startupMonitor,
            IAdminApiConnectionService adminApiConnectionService,
            ICurvePublisherConnectionService curvePublisherConnectionService,
            IApplicationShutdownService applicationShutdownService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);

            _adminApiConnectionService = adminApiConnectionService;
            _curvePublisherConnectionService = curvePublisherConnectionService;
            _applicationShutdownService = applicationShutdownService;
            _schedulerProvider = schedulerProvider;

            // The can-execute predicate reads CanRestartConnections, which
            // SetRestartConnectionsCommandEnabled sets before it raises CanExecuteChanged.
            ViewModel.ConnectionsRetry.RestartConnectionsCommand =
                new DelegateCommand(() => OnRestartConnectionsCommand(ViewModel.ConnectionsRetry),
                    () => ViewModel.ConnectionsRetry.CanRestartConnections);

            ViewModel.ConnectionsExceeded.ExitCommand = new DelegateCommand(OnExitCommand);

            // Run-state tracking starts only after the startup monitor reports Connected;
            // ObserveOn makes that callback run on the dispatcher.
            startupMonitor
                .ConnectState
                .Where(state => state == SystemStartupConnectState.Connected)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnStartupConnected())
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~ConnectionRunStateController()
        {
            // On the finalizer path only the disposed flag is set; the subscriptions are left
            // alone.
            Dispose(false);
        }

        private void OnStartupConnected()
        {
            var adminApiRunStates = _adminApiConnectionService.RunState.Where(IsValidRunState);
            var curvePublisherRunStates = _curvePublisherConnectionService.RunState.Where(IsValidRunState);

            // CombineLatest emits nothing until both services have produced at least one
            // non-Closed state, and after that it emits the latest pair whenever either service
            // changes.
            adminApiRunStates
                .CombineLatest(curvePublisherRunStates)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(states => OnRunStates(states.Item1, states.Item2))
                .AddTo(_disposables);
        }

        /// <summary>
        /// Closed states are dropped completely, so they never reach OnRunStates and never change
        /// the dialog.
        /// </summary>
        private static bool IsValidRunState(HubConnectionRunState state) =>
            state.NotIn(HubConnectionRunState.Closed);

        private void OnRunStates(
            HubConnectionRunState adminApiRunState,
            HubConnectionRunState curvePublisherRunState)
        {
            _log.Info($"RunStates : AdminApi [{adminApiRunState}], CurvePublisher [{curvePublisherRunState}]");

            // If either connection is OutOfRetries, that wins over any state of the other
            // connection.
            if (adminApiRunState is HubConnectionRunState.OutOfRetries || curvePublisherRunState is HubConnectionRunState.OutOfRetries)
            {
                OnConnectionsExceeded();
            }
            else
            {
                OnConnectionsRetry(ViewModel.ConnectionsRetry, adminApiRunState, curvePublisherRunState);
            }

            // The dialog shows while either the retry view or the exceeded view is visible.
            ViewModel.ShowDialog =
                ViewModel.ConnectionsRetry.ShowConnectionsRetry ||
                ViewModel.ConnectionsExceeded.ShowConnectionsExceeded;
        }

        private void OnConnectionsExceeded()
        {
            ViewModel.ConnectionsRetry.ShowConnectionsRetry = false;
            ViewModel.ConnectionsExceeded.ShowConnectionsExceeded = true;

            // Disposing here ends both subscriptions, so the exceeded view stays up. Clearing the
            // field lets Dispose skip it through the null check.
            _disposables.Dispose();
            _disposables = null;
        }

        private static void OnConnectionsRetry(
            ConnectionsRetryViewModel viewModel,
            HubConnectionRunState adminApiRunState,
            HubConnectionRunState curvePublisherRunState)
        {
            // Connecting counts as lost here, so the retry view also appears while a connection is
            // being made.
            viewModel.CurvePublisherConnectionLost = IsConnectionLost(curvePublisherRunState);
            viewModel.AdminServiceConnectionLost = IsConnectionLost(adminApiRunState);
            viewModel.CurvePublisherConnecting = curvePublisherRunState == HubConnectionRunState.Connecting;
            viewModel.AdminServiceConnecting = adminApiRunState == HubConnectionRunState.Connecting;

            // IsManualReconnect latches on the first ConnectionLost from either service and stays
            // set through later Reconnecting or Connecting states.
            if (!viewModel.IsManualReconnect)
            {
                if (curvePublisherRunState == HubConnectionRunState.ConnectionLost ||
                    adminApiRunState == HubConnectionRunState.ConnectionLost)
                {
                    viewModel.IsManualReconnect = true;
                }
            }

            if (viewModel.IsManualReconnect)
            {
                var canReconnect = CalculateCanReconnect(curvePublisherRunState, adminApiRunState);
                SetRestartConnectionsCommandEnabled(viewModel, canReconnect);
            }

            // The latch clears only when neither connection is Connecting, ConnectionLost or
            // Reconnecting. For example, Connected and Connected hides the view and resets manual
            // mode.
            viewModel.ShowConnectionsRetry = viewModel.CurvePublisherConnectionLost || viewModel.AdminServiceConnectionLost;

            if (!viewModel.ShowConnectionsRetry) viewModel.IsManualReconnect = false;
        }

        /// <summary>
        /// Example: curve publisher ConnectionLost and admin API Connected gives true. If the admin
        /// API is Connecting instead, the result is false, so a restart can't be requested while a
        /// connection attempt is in progress.
        /// </summary>
        private static bool CalculateCanReconnect(
            HubConnectionRunState curvePublisherRunState,
            HubConnectionRunState adminApiRunState)
        {
            var haveLostConnection = CanReconnect(curvePublisherRunState) || CanReconnect(adminApiRunState);
            var isConnecting = curvePublisherRunState == HubConnectionRunState.Connecting || adminApiRunState == HubConnectionRunState.Connecting;

            return haveLostConnection && !isConnecting;
        }

        private static bool IsConnectionLost(HubConnectionRunState runState) =>
            runState.In(new Enum[]
            {
                HubConnectionRunState.Connecting,
                HubConnectionRunState.ConnectionLost,
                HubConnectionRunState.Reconnecting
            });

        private static bool CanReconnect(HubConnectionRunState runState) =>
            runState.In(new Enum[]
            {
                HubConnectionRunState.ConnectionLost,
                HubConnectionRunState.Reconnecting
            });

        private async void OnRestartConnectionsCommand(ConnectionsRetryViewModel viewModel)
        {
            // The command is disabled first so that repeated clicks do nothing. It is enabled
            // again only by a later run-state update while manual reconnect is on.
            SetRestartConnectionsCommandEnabled(viewModel, false);

            // The admin API is restarted and awaited before the curve publisher, and a connection
            // that is already up is skipped.
            if (!_adminApiConnectionService.IsConnected) await _adminApiConnectionService.RestartConnect();
            if (!_curvePublisherConnectionService.IsConnected) await _curvePublisherConnectionService.RestartConnect();
        }

        private static void SetRestartConnectionsCommandEnabled(ConnectionsRetryViewModel viewModel, bool isEnabled)
        {
            viewModel.CanRestartConnections = isEnabled;
            viewModel.RestartConnectionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Shutdown is awaited without returning to the captured context.
        /// </summary>
        private async void OnExitCommand() => await _applicationShutdownService.Shutdown().ConfigureAwait(false);

        public void Dispose()
        {
            // The finalizer is suppressed before the managed cleanup runs.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Guards against repeated calls, so the second and later calls do nothing.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The null check covers the case where OnConnectionsExceeded has already disposed
                // and cleared the subscriptions.
                _disposables?.Dispose();
                _disposables = null;
            }

            _disposed = true;
        }
    }
}
