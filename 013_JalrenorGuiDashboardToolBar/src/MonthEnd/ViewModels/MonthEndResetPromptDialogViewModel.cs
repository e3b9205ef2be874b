/*
 * Bindable state for a yes/no prompt dialog: a visibility flag that raises PropertyChanged on
 * every set, plus Yes and No commands that stay null until assigned from outside.
 */
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class MonthEndResetPromptDialogViewModel : Prism.Mvvm.BindableBase
    {
        private bool _showDialog;

        /// <summary>
        /// Command to proceed with job
        /// </summary>
        public DelegateCommand DialogYesCommand { get; set; }

        public DelegateCommand DialogNoCommand { get; set; }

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
    }
}
