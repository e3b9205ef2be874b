/*
 * Bindable state for a package update dialog: a ShowDialog flag notifying on every set, and a
 * close command without notification.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels
{
    public class PackageUpdateDialogViewModel : BindableBase
    {
        private bool _showDialog;

        public DelegateCommand CloseApplicationCommand { get; set; }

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
