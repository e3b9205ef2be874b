/*
 * Bindable state for a connection retry control, tracking for two named connections whether each
 * is connecting or lost, plus a manual-reconnect flag and overall visibility. Each flag setter
 * raises PropertyChanged on every assignment. The restart command and CanRestartConnections are
 * plain auto-properties without notification, so changes to them after binding are not seen by the
 * view.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class ConnectionsRetryViewModel : BindableBase
    {
        private bool _curvePublisherConnectionLost;
        private bool _adminServiceConnectionLost;
        private bool _curvePublisherConnecting;
        private bool _adminServiceConnecting;
        private bool _isManualReconnect;
        private bool _showConnectionsRetry;

        public DelegateCommand RestartConnectionsCommand { get; set; }

        /// <summary>
        /// Nothing here links this value to RestartConnectionsCommand or to that command's own
        /// CanExecute.
        /// </summary>
        public bool CanRestartConnections { get; set; }

        /// <summary>
        /// Connecting and lost flags for the same connection are independent; setting one does not
        /// clear the other, so both may be true at once.
        /// </summary>
        public bool CurvePublisherConnecting
        {
            get => _curvePublisherConnecting;
            set
            {
                _curvePublisherConnecting = value;
                RaisePropertyChanged(nameof(CurvePublisherConnecting));
            }
        }

        public bool AdminServiceConnecting
        {
            get => _adminServiceConnecting;
            set
            {
                _adminServiceConnecting = value;
                RaisePropertyChanged(nameof(AdminServiceConnecting));
            }
        }

        public bool CurvePublisherConnectionLost
        {
            get => _curvePublisherConnectionLost;
            set
            {
                _curvePublisherConnectionLost = value;
                RaisePropertyChanged(nameof(CurvePublisherConnectionLost));
            }
        }

        public bool AdminServiceConnectionLost
        {
            get => _adminServiceConnectionLost;
            set
            {
                _adminServiceConnectionLost = value;
                RaisePropertyChanged(nameof(AdminServiceConnectionLost));
            }
        }

        /// <summary>
        /// Set by the caller; this class does not derive it from the connecting or lost flags.
        /// </summary>
        public bool IsManualReconnect
        {
            get => _isManualReconnect;
            set
            {
                _isManualReconnect = value;
                RaisePropertyChanged(nameof(IsManualReconnect));
            }
        }

        public bool ShowConnectionsRetry
        {
            get => _showConnectionsRetry;
            set
            {
                _showConnectionsRetry = value;
                RaisePropertyChanged(nameof(ShowConnectionsRetry));
            }
        }
    }
}
