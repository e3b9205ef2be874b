/*
 * Prism view model for the roll prices yes/no prompt. It has a ShowDialog flag that notifies on
 * every set, plus Yes and No commands that outside code assigns.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class RollPricesPromptDialogViewModel : BindableBase
    {
        private bool _showDialog;
        public DelegateCommand DialogYesCommand { get; set; }
        public DelegateCommand DialogNoCommand { get; set; }

        public bool ShowDialog
        {
            get => _showDialog;
            set
            {
                _showDialog = value;
                RaisePropertyChanged(nameof(ShowDialog));
            }
        }
    }
}
