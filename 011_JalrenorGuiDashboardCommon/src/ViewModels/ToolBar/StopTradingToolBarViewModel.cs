/*
 * Bindable state for a stop-trading toolbar: a visibility flag and the stop command, both raising
 * PropertyChanged on every set. Hiding the toolbar does not clear or disable the command; the two
 * are stored separately.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class StopTradingToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _stopTradingCommand;

        public bool ShowToolBar
        {
            get => _showToolBar;
            set
            {
                _showToolBar = value;
                RaisePropertyChanged(nameof(ShowToolBar));
            }
        }

        public DelegateCommand StopTradingCommand
        {
            get => _stopTradingCommand;
            set
            {
                _stopTradingCommand = value;
                RaisePropertyChanged(nameof(StopTradingCommand));
            }
        }
    }
}
