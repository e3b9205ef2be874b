/*
 * Drives the startup connection dialog's view model from a connection startup monitor and backs
 * its retry and access-request commands. The constructor shows the initializing state and
 * subscribes to three streams, each handled on the dispatcher: the first non-null startup failure,
 * every HttpFailed state and every Connected state. A failure sets status flags and opens the
 * dialog, and connecting closes it. Retrying clears the statuses, disables the retry command until
 * the next HttpFailed re-enables it, and asks the initialize-connections service to reconnect.
 * Disposing ends all three subscriptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.Gui.Dashboard.Mail.Services;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controllers
{
    public sealed class ConnectionStartupStateController : IConnectionStartupStateController
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IConfigProvider _configProvider;
        private readonly IInitializeConnectionsService _initializeConnectionsService;
        private readonly IMailService _mailService;

        /// <summary>
        /// Backs the retry command's CanExecute. It stays false until an HttpFailed state arrives,
        /// so retry is unavailable before the first HTTP failure.
        /// </summary>
        private bool _canRetryConnections;
        /// <summary>
        /// Backs the access-request command's CanExecute. It is set false after the first request
        /// and never reset, so each controller sends at most one request.
        /// </summary>
        private bool _canRequestUserAccess = true;

        private bool _disposed;

        public ConnectionStartupStateViewModel ViewModel { get; } = new ConnectionStartupStateViewModel();

        public ConnectionStartupStateController(
            IConfigProvider configProvider,
            IInitializeConnectionsService initializeConnectionsService,
            IConnectionStartupMonitor connectionStartupMonitor,
            IMailService mailService,
            ISchedulerProvider schedulerProvider)
        {
            _configProvider = configProvider;
            _initializeConnectionsService = initializeConnectionsService;
            _mailService = mailService;

            ViewModel.RetryConnectionCommand = new DelegateCommand(RetryConnections, () => _canRetryConnections);
            ViewModel.RequestUserAccessCommand = new DelegateCommand(RequestUserAccess, () => _canRequestUserAccess);

            ViewModel.ShowInitializingConnections = true;

            // Take(1) keeps only the first non-null startup failure, so later ones are ignored.
            // ObserveOn makes the view model changes run on the dispatcher scheduler.
            connectionStartupMonitor
                .SystemStartupFailed
                .Where(error => error != null)
                .Take(1)
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(OnSystemStartupFailed)
                .AddTo(_disposables);

            // This stream has no Take, so every HttpFailed state reopens the dialog and re-enables
            // retry, including after a failed retry.
            connectionStartupMonitor
                .ConnectState
                .Where(state => state == SystemStartupConnectState.HttpFailed)
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(_ => { OnHttpFailed(); })
                .AddTo(_disposables);

            connectionStartupMonitor
                .ConnectState
                .Where(state => state == SystemStartupConnectState.Connected)
                .ObserveOn(schedulerProvider.Dispatcher)
                .Subscribe(_ => { OnConnected(); })
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~ConnectionStartupStateController() => Dispose(false);

        private void OnSystemStartupFailed(SystemStartupErrorArgs args)
        {
            ViewModel.ShowInitializingConnections = false;
            // Clearing first leaves only the flag chosen below set. For example, an earlier
            // ShowInitialConnectionFailed from an HTTP failure is hidden.
            ClearConnectionStatuses();

            switch (args.SystemStartupError)
            {
                case SystemStartupError.ObsoleteClient:
                    ViewModel.ShowObsoleteClientFailed = true;
                    break;
                case SystemStartupError.ApiAuthenticationFailed:
                    ViewModel.ShowAuthenticationFailed = true;
                    break;
                case SystemStartupError.AuthorizationFailed:
                    ViewModel.ShowAuthorizationFailed = true;
                    break;
                case SystemStartupError.SingleSignOnFailed:
                    ViewModel.ShowSingleSignOnFailed = true;
                    break;
                // Any unlisted error value also lands here, and it is the only case that carries
                // the message from the args.
                case SystemStartupError.UnexpectedError:
                default:
                    ViewModel.ShowUnexpectedError = true;
                    ViewModel.ErrorMessage = args.Message;
                    break;
            }

            ViewModel.ShowDialog = true;
        }

        private void OnHttpFailed()
        {
            ViewModel.ShowInitializingConnections = false;
            ViewModel.ShowConnectingAfterInitialFailure = false;
            ViewModel.ShowInitialConnectionFailed = true;
            SetRetryCommandEnabled(true);

            ViewModel.ShowDialog = true;
        }

        private void OnConnected()
        {
            ViewModel.ShowInitializingConnections = false;
            ViewModel.ShowDialog = false;
        }

        /// <summary>
        /// Declared async void so it can be a DelegateCommand action. The await is the last step,
        /// so the command returns before the reconnect finishes.
        /// </summary>
        private async void RetryConnections()
        {
            ClearConnectionStatuses();
            ViewModel.ShowConnectingAfterInitialFailure = true;

            // Disabled before awaiting, so a second click cannot start another retry while one is
            // running. OnHttpFailed re-enables it.
            SetRetryCommandEnabled(false);
            await _initializeConnectionsService.RetryConnect();
        }

        /// <summary>
        /// Raising CanExecuteChanged after updating the flag makes bound controls query the new
        /// enablement.
        /// </summary>
        private void SetRetryCommandEnabled(bool isEnabled)
        {
            _canRetryConnections = isEnabled;
            ViewModel.RetryConnectionCommand.RaiseCanExecuteChanged();
        }

        private void RequestUserAccess()
        {
            // Disabled before the mail is created, so repeated clicks cannot produce several
            // request mails.
            _canRequestUserAccess = false;
            ViewModel.RequestUserAccessCommand.RaiseCanExecuteChanged();

            _mailService.CreateUserAccessRequestMail(
                _configProvider.Configuration.HelpDistributionSlack,
                _configProvider.Configuration.EnvironmentName);
        }

        /// <summary>
        /// Resets the connection and failure flags. ShowUnexpectedError and ErrorMessage are not
        /// touched here.
        /// </summary>
        private void ClearConnectionStatuses()
        {
            ViewModel.ShowInitialConnectionFailed = false;
            ViewModel.ShowConnectingAfterInitialFailure = false;
            ViewModel.ShowConnectionLost = false;
            ViewModel.ShowAuthorizationFailed = false;
            ViewModel.ShowAuthenticationFailed = false;
            ViewModel.ShowSingleSignOnFailed = false;
            ViewModel.ShowObsoleteClientFailed = false;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls do nothing. Subscriptions are released only
        /// through Dispose(); the finalizer passes false and only marks the object disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing) _disposables.Dispose();
            _disposed = true;
        }
    }
}
