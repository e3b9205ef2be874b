/*
 * Bindable state for a yes/no prompt dialog: visibility, header, message lines and the two answer
 * commands, each raising PropertyChanged on every set, so commands can be swapped while the dialog
 * is bound.
 */
using System.Collections.Generic;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class MessageDialogPromptViewModel : BindableBase
    {
        private bool _showDialog;
        private string _header;
        private IList<string> _dialogMessages;
        private DelegateCommand _dialogYesCommand;
        private DelegateCommand _dialogNoCommand;

        public DelegateCommand DialogYesCommand
        {
            get => _dialogYesCommand;
            set
            {
                _dialogYesCommand = value;
                RaisePropertyChanged(nameof(DialogYesCommand));
            }
        }

        public DelegateCommand DialogNoCommand
        {
            get => _dialogNoCommand;
            set
            {
                _dialogNoCommand = value;
                RaisePropertyChanged(nameof(DialogNoCommand));
            }
        }

        /// <summary>
        /// Replacing the list notifies; mutating the same list instance raises nothing from this
        /// class.
        /// </summary>
        public IList<string> DialogMessages
        {
            get => _dialogMessages;
            set
            {
                _dialogMessages = value;
                RaisePropertyChanged(nameof(DialogMessages));
            }
        }

        /// <summary>
        /// Stored independently: showing the dialog does not reset the header, messages or commands
        /// left from a previous use.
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

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                RaisePropertyChanged(nameof(Header));
            }
        }
    }
}
