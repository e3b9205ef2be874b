/*
 * Holds the bindable flags, error text and commands behind a connection startup view: one flag per
 * startup phase or failure kind, a dialog visibility flag and an error message. Each setter stores
 * the value and raises PropertyChanged on every assignment, even when the value is unchanged. The
 * flags are independent of each other, so the caller decides which combination is shown, and a
 * stale flag stays set until the caller clears it.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class ConnectionStartupStateViewModel: BindableBase
    {
        /// <summary>
        /// All flags start false and ErrorMessage starts null until a setter runs.
        /// </summary>
        private bool _showInitializingConnections;
        private bool _showConnectingAfterInitialFailure;
        private bool _showDialog;
        private bool _showInitialConnectionFailed;
        private bool _showAuthorizationFailed;
        private bool _showAuthenticationFailed;
        private bool _showConnectionLost;
        private bool _showObsoleteClientFailed;
        private bool _showSingleSignOnFailed;
        private bool _showUnexpectedError;
        private string _errorMessage;

        /// <summary>
        /// Plain auto-properties with no change notification: a command assigned after the view
        /// binds is not seen by it, unlike the flag properties below.
        /// </summary>
        public DelegateCommand RetryConnectionCommand { get; set; }
        public DelegateCommand RequestUserAccessCommand { get; set; }

        /// <summary>
        /// E.g. setting this true twice raises two PropertyChanged events; every setter below
        /// follows the same unconditional pattern.
        /// </summary>
        public bool ShowInitializingConnections
        {
            get => _showInitializingConnections;
            set
            {
                _showInitializingConnections = value;
                RaisePropertyChanged(nameof(ShowInitializingConnections));
            }
        }

        /// <summary>
        /// Stored separately from ShowInitializingConnections and ShowInitialConnectionFailed;
        /// setting this does not clear either of them.
        /// </summary>
        public bool ShowConnectingAfterInitialFailure
        {
            get => _showConnectingAfterInitialFailure;
            set
            {
                _showConnectingAfterInitialFailure = value;
                RaisePropertyChanged(nameof(ShowConnectingAfterInitialFailure));
            }
        }

        public bool ShowDialog
        {
            get => _showDialog;
            set
            {
                _showDialog = value;
                RaisePropertyChanged(nameof(ShowDialog));
            }
        }
        
        public bool ShowInitialConnectionFailed
        {
            get => _showInitialConnectionFailed;
            set
            {
                _showInitialConnectionFailed = value;
                RaisePropertyChanged(nameof(ShowInitialConnectionFailed));
            }
        }

        public bool ShowAuthorizationFailed
        {
            get => _showAuthorizationFailed;
            set
            {
                _showAuthorizationFailed = value;
                RaisePropertyChanged(nameof(ShowAuthorizationFailed));
            }
        }

        public bool ShowAuthenticationFailed
        {
            get => _showAuthenticationFailed;
            set
            {
                _showAuthenticationFailed = value;
                RaisePropertyChanged(nameof(ShowAuthenticationFailed));
            }
        }

        public bool ShowConnectionLost
        {
            get => _showConnectionLost;
            set
            {
                _showConnectionLost = value;
                RaisePropertyChanged(nameof(ShowConnectionLost));
            }
        }

        public bool ShowObsoleteClientFailed
        {
            get => _showObsoleteClientFailed;
            set
            {
                _showObsoleteClientFailed = value;
                RaisePropertyChanged(nameof(ShowObsoleteClientFailed));
            }
        }

        public bool ShowSingleSignOnFailed
        {
            get => _showSingleSignOnFailed;
            set
            {
                _showSingleSignOnFailed = value;
                RaisePropertyChanged(nameof(ShowSingleSignOnFailed));
            }
        }

        public bool ShowUnexpectedError
        {
            get => _showUnexpectedError;
            set
            {
                _showUnexpectedError = value;
                RaisePropertyChanged(nameof(ShowUnexpectedError));
            }
        }

        /// <summary>
        /// Stored as given, null or empty included; setting it does not set ShowUnexpectedError or
        /// any other flag.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }
    }
}
