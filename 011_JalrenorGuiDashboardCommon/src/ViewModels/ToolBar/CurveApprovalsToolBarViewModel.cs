/*
 * Bindable state for a curve approvals toolbar: visibility, an enabled flag, and undo and update
 * commands, each raising PropertyChanged on every set.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class CurveApprovalsToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _undoCommand;
        private DelegateCommand _updateCommand;
        private bool _toolBarEnabled;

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
        /// Command setters notify, so the view rebinds to a newly assigned command.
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

        /// <summary>
        /// Separate from ShowToolBar, so the toolbar can be visible yet disabled; nothing here
        /// disables the commands themselves when this is false.
        /// </summary>
        public bool ToolBarEnabled
        {
            get => _toolBarEnabled;
            set
            {
                _toolBarEnabled = value;
                RaisePropertyChanged(nameof(ToolBarEnabled));
            }
        }
    }
}
