/*
 * Bindable state for a dashboard toolbar: an add-dashboard command and an enabled flag, both
 * raising PropertyChanged on every set. Unlike most toolbar view models here, it has no visibility
 * flag.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class DashboardToolBarViewModel : BindableBase
    {
        private bool _toolBarEnabled;
        private DelegateCommand _addDashboardCommand;

        public DelegateCommand AddDashboardCommand
        {
            get => _addDashboardCommand;
            set
            {
                _addDashboardCommand = value;
                RaisePropertyChanged(nameof(AddDashboardCommand));
            }
        }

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
