/*
 * Bindable state for a curve editor toolbar: visibility, undo, update and cancel-draft commands,
 * and a flag for the cancel button, each raising PropertyChanged on every set.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class CurveEditorToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _undoCommand;
        private DelegateCommand _updateCommand;
        private DelegateCommand _cancelDraftCommand;
        private bool _showCancelButton;

        /// <summary>
        /// Hiding the whole toolbar does not change ShowCancelButton; the two flags are stored
        /// independently.
        /// </summary>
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
        /// Command setters notify, so a command assigned after binding still reaches the view.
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

        public DelegateCommand CancelDraftCommand
        {
            get => _cancelDraftCommand;
            set
            {
                _cancelDraftCommand = value;
                RaisePropertyChanged(nameof(CancelDraftCommand));
            }
        }

        /// <summary>
        /// Kept apart from CancelDraftCommand: hiding the button leaves the command assigned, and
        /// assigning the command does not show the button.
        /// </summary>
        public bool ShowCancelButton
        {
            get => _showCancelButton;
            set
            {
                _showCancelButton = value;
                RaisePropertyChanged(nameof(ShowCancelButton));
            }
        }
    }
}
