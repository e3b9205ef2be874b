/*
 * Bindable state for an edit dialog toolbar: visibility plus undo and update commands, each
 * raising PropertyChanged on every set, so replacing a command while bound reaches the view.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class EditDialogToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _undoCommand;
        private DelegateCommand _updateCommand;

        /// <summary>
        /// Hiding the toolbar leaves both commands assigned; the flag and the commands are stored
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
