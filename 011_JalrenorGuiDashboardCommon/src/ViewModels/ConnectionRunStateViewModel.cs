/*
 * Bindable state for a connection dialog: a ShowDialog flag that raises change notification on
 * every set, plus two child view models created once with the instance and never replaced.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class ConnectionRunStateViewModel: BindableBase
    {
        private bool _showDialog;

        public ConnectionRunStateViewModel()
        {
            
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

        public ConnectionsRetryViewModel ConnectionsRetry { get; } = new ConnectionsRetryViewModel();
        public ConnectionsExceededViewModel ConnectionsExceeded { get; } = new ConnectionsExceededViewModel();
    }
}
