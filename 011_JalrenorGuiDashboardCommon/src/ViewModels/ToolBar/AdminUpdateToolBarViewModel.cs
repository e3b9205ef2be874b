/*
 * Bindable state for an admin update toolbar: visibility, a validation icon flag with its text,
 * and undo and update commands, all raising PropertyChanged on every set, so commands can be
 * replaced while bound.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class AdminUpdateToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private bool _showValidationIcon;
        private string _validationText;
        private DelegateCommand _undoCommand;
        private DelegateCommand _updateCommand;

        public bool ShowToolBar
        {
            get => _showToolBar;
            set
            {
                _showToolBar = value;
                RaisePropertyChanged(nameof(ShowToolBar));
            }
        }

        /// <summary>
        /// The icon flag and ValidationText are separate; nothing here shows the icon when text is
        /// present or clears the text when the icon is hidden.
        /// </summary>
        public bool ShowValidationIcon
        {
            get => _showValidationIcon;
            set
            {
                _showValidationIcon = value;
                RaisePropertyChanged(nameof(ShowValidationIcon));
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

        /// <summary>
        /// Both command slots start null until assigned; this class never invokes either command.
        /// </summary>
        public DelegateCommand UndoCommand
        {
            get => _undoCommand;
            set
            {
                _undoCommand = value;
                RaisePropertyChanged(nameof(UndoCommand));
            }
        }

        public DelegateCommand UpdateCommand
        {
            get => _updateCommand;
            set
            {
                _updateCommand = value;
                RaisePropertyChanged(nameof(UpdateCommand));
            }
        }
    }
}
