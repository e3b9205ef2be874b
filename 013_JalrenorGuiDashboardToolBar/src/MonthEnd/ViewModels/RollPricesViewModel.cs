/*
 * Prism view model for the roll prices panel. It exposes the roll command, the last-roll completed
 * and failed flags with their text, and a validation-failed flag with its message. Every setter
 * stores the value and raises PropertyChanged unconditionally, so the view refreshes even when the
 * same value is assigned again. Flags and their text are separate properties, so a caller showing
 * a message must set both.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class RollPricesViewModel : BindableBase
    {
        private bool _showLastRollFailed;
        private bool _showLastRollCompleted;
        private bool _showValidationFailed;
        private string _lastRollText;
        private string _validationText;

        /// <summary>
        /// Null until outside code assigns it; the view binds to whatever command instance is set
        /// here.
        /// </summary>
        public DelegateCommand MonthEndRollCommand { get; set; }

        public bool ShowLastRollFailed
        {
            get => _showLastRollFailed;
            set
            {
                _showLastRollFailed = value;
                RaisePropertyChanged(nameof(ShowLastRollFailed));
            }
        }

        public bool ShowLastRollCompleted
        {
            get => _showLastRollCompleted;
            set
            {
                _showLastRollCompleted = value;
                RaisePropertyChanged(nameof(ShowLastRollCompleted));
            }
        }

        public string LastRollText
        {
            get => _lastRollText;
            set
            {
                _lastRollText = value;
                RaisePropertyChanged(nameof(LastRollText));
            }
        }

        public bool ShowValidationFailed
        {
            get => _showValidationFailed;
            set
            {
                _showValidationFailed = value;
                RaisePropertyChanged(nameof(ShowValidationFailed));
            }
        }

        public string ValidationText
        {
            get => _validationText;
            set
            {
                _validationText = value;
                RaisePropertyChanged(nameof(ValidationText));
            }
        }
    }
}
