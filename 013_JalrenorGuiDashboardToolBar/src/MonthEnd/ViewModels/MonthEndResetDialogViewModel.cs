/*
 * Bindable state for a dialog: five flags that views can bind to for showing the dialog, a
 * progress area, completed and failed notices and an OK button, plus a settable OK command. Every
 * setter stores the value and raises PropertyChanged without comparing it to the old one, so a
 * binding update fires on each assignment. The flags are independent, and nothing here keeps them
 * consistent with one another.
 */
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class MonthEndResetDialogViewModel : Prism.Mvvm.BindableBase
    {
        /// <summary>
        /// All five flags start false, so the dialog and each of its parts stay hidden until a
        /// setter turns them on.
        /// </summary>
        private bool _showDialog;
        private bool _showProgress;
        private bool _showCompleted;
        private bool _showFailed;
        private bool _showOkButton;

        /// <summary>
        /// Command to proceed with job
        /// </summary>

        public DelegateCommand DialogOkCommand { get; set; }

        /// <summary>
        /// ShowDialog
        /// </summary>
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

        /// <summary>
        /// ShowOkButton
        /// </summary>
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
