/*
 * Prism view model for the roll prices result dialog, holding five visibility flags and an OK
 * command for the view to bind to. Each setter stores the value and always raises PropertyChanged,
 * even when the value is unchanged, so bindings refresh on every assignment. The flags are
 * independent, and nothing here keeps them mutually exclusive. The code that sets them decides
 * which panels show together.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class RollPricesDialogViewModel : BindableBase
    {
        private bool _showDialog;
        private bool _showProgress;
        private bool _showCompleted;
        private bool _showFailed;
        private bool _showOkButton;

        /// <summary>
        /// Stays null until outside code assigns it; the view binds to whatever command is set.
        /// </summary>
        public DelegateCommand DialogOkCommand { get; set; }

        public bool ShowDialog
        {
            get => _showDialog;
            set
            {
                _showDialog = value;
                RaisePropertyChanged(nameof(ShowDialog));
            }
        }

        public bool ShowProgress
        {
            get => _showProgress;
            set
            {
                _showProgress = value;
                RaisePropertyChanged(nameof(ShowProgress));
            }
        }

        public bool ShowCompleted
        {
            get => _showCompleted;
            set
            {
                _showCompleted = value;
                RaisePropertyChanged(nameof(ShowCompleted));
            }
        }

        public bool ShowFailed
        {
            get => _showFailed;
            set
            {
                _showFailed = value;
                RaisePropertyChanged(nameof(ShowFailed));
            }
        }

        public bool ShowOkButton
        {
            get => _showOkButton;
            set
            {
                _showOkButton = value;
                RaisePropertyChanged(nameof(ShowOkButton));
            }
        }

    }
}
