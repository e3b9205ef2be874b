/*
 * Holds only a toolbar visibility flag, which raises PropertyChanged on every set, including when
 * the value is unchanged.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar
{
    public class MonthEndRollToolBarViewModel : BindableBase
    {
        private bool _showToolBar;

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
