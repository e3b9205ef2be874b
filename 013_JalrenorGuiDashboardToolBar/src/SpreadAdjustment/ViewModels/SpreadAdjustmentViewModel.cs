/*
 * Bindable state for the spread-multiplier control. The multiplier raises PropertyChanged on each
 * set, while the user is kept through plain methods that raise no notification. The two commands
 * are assigned by whoever builds this object.
 */
using DataContracts = Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.ViewModels
{
    public class SpreadAdjustmentViewModel : Prism.Mvvm.BindableBase
    {
        private DataContracts.User _user;
        private decimal _spreadMultiplier;

        public Prism.Commands.DelegateCommand IncrementSpreadMultiplierCommand { get; set; }
        public Prism.Commands.DelegateCommand DecrementSpreadMultiplierCommand { get; set; }

        public void SetUser(DataContracts.User value) => _user = value;

        public DataContracts.User User() => _user;

        public decimal SpreadMultiplier
        {
            get => _spreadMultiplier;
            set
            {
                _spreadMultiplier = value;
                RaisePropertyChanged(nameof(SpreadMultiplier));
            }
        }
    }
}
