/*
 * Bindable state for one component row in the system status display: name, status, and message
 * lists with a flag for showing the status messages. All setters notify on every assignment except
 * ShowStatusMessages, which returns early when the value is unchanged.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class SystemStatusRowViewModel : BindableBase
    {
        private string _name;
        private JalrenorSystemStatus _jalrenorSystemStatus;
        private bool _showStatusMessages;
        private IList<string> _statusMessages;
        private IList<string> _actionMessages;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public JalrenorSystemStatus Status
        {
            get => _jalrenorSystemStatus;
            set
            {
                _jalrenorSystemStatus = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        public bool ShowStatusMessages
        {
            get => _showStatusMessages;
            set
            {
                // E.g. setting true and then true again raises one notification, not two; every
                // other setter in this class would raise two.
                if (_showStatusMessages == value)
                {
                    return;
                }

                _showStatusMessages = value;
                RaisePropertyChanged(nameof(ShowStatusMessages));
            }
        }

        /// <summary>
        /// Replacing the list notifies; editing the same list instance does not.
        /// </summary>
        public IList<string> StatusMessages
        {
            get => _statusMessages;
            set
            {
                _statusMessages = value;
                RaisePropertyChanged(nameof(StatusMessages));
            }
        }

        public IList<string> ActionMessages
        {
            get => _actionMessages;
            set
            {
                _actionMessages = value;
                RaisePropertyChanged(nameof(ActionMessages));
            }
        }
    }
}
