/*
 * Bindable state for an error message dialog: visibility, header, message lines and a
 * send-feedback flag, each raising PropertyChanged on every set. DialogOkCommand is a plain
 * auto-property with no notification, so a command assigned after binding is not seen by the view.
 */
using System.Collections.Generic;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class MessageErrorDialogViewModel : BindableBase
    {
        private bool _showDialog;
        private string _header;
        private IList<string> _dialogMessages;
        private bool _showSendFeedback;

        public DelegateCommand DialogOkCommand { get; set; }

        public IList<string> DialogMessages
        {
            get => _dialogMessages;
            set
            {
                _dialogMessages = value;
                RaisePropertyChanged(nameof(DialogMessages));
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

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                RaisePropertyChanged(nameof(Header));
            }
        }

        /// <summary>
        /// Set by the caller; nothing here ties it to the messages or to ShowDialog.
        /// </summary>
        public bool ShowSendFeedback
        {
            get => _showSendFeedback;
            set
            {
                _showSendFeedback = value;
                RaisePropertyChanged(nameof(ShowSendFeedback));
            }
        }
    }
}
