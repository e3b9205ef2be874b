/*
 * Bindable state for a price summary toolbar: three commands for market filtering, column settings
 * and adding a price grid, plus a visibility flag. Each setter stores the value and raises
 * PropertyChanged every time, even for the same value, so a command swapped while the toolbar is
 * bound is picked up by the view.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class ChatPriceSummaryToolBarViewModel : BindableBase
    {
        private bool _showToolBar;
        private DelegateCommand _marketsFilterCommand;
        private DelegateCommand _columnSettingsCommand;
        private DelegateCommand _addPriceGridCommand;

        public DelegateCommand MarketsFilterCommand
        {
            get => _marketsFilterCommand;
            set
            {
                _marketsFilterCommand = value;
                RaisePropertyChanged(nameof(MarketsFilterCommand));
            }
        }

        public DelegateCommand ColumnSettingsCommand
        {
            get => _columnSettingsCommand;
            set
            {
                _columnSettingsCommand = value;
                RaisePropertyChanged(nameof(ColumnSettingsCommand));
            }
        }

        public DelegateCommand AddPriceGridCommand
        {
            get => _addPriceGridCommand;
            set
            {
                _addPriceGridCommand = value;
                RaisePropertyChanged(nameof(AddPriceGridCommand));
            }
        }

        /// <summary>
        /// Hiding the toolbar leaves the commands assigned.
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
    }
}
