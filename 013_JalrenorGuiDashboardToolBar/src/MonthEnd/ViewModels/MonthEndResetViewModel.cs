/*
 * Prism view model holding the month-end reset command and the button's visibility flag; the
 * setter raises a change notification on every assignment, even when the value is unchanged.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class MonthEndResetViewModel : BindableBase
    {
        private bool _showMonthEndResetButton;
        public DelegateCommand MonthEndResetCommand { get; set; }

        public bool ShowMonthEndResetButton
        {
            get => _showMonthEndResetButton;
            set
            {
                _showMonthEndResetButton = value;
                RaisePropertyChanged(nameof(ShowMonthEndResetButton));
            }
        }
    }
}
