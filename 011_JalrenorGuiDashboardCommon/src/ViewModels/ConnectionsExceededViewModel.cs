/*
 * Bindable state for an exceeded-connections control: a visibility flag and an exit command, both
 * raising PropertyChanged on every set.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class ConnectionsExceededViewModel : BindableBase
    {
        private bool _showConnectionsExceeded;
        private DelegateCommand _exitCommand;

        public bool ShowConnectionsExceeded
        {
            get => _showConnectionsExceeded;
            set
            {
                _showConnectionsExceeded = value;
                RaisePropertyChanged(nameof(ShowConnectionsExceeded));
            }
        }

        /// <summary>
        /// This command property notifies, so a command supplied after the view has bound still
        /// reaches it.
        /// </summary>
        public DelegateCommand ExitCommand
        {
            get => _exitCommand;
            set
            {
                _exitCommand = value;
                RaisePropertyChanged(nameof(ExitCommand));
            }
        }
    }
}
