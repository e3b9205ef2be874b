/*
 * Holds three bindable flags for an auto-roll setting: whether its switch can be used, whether it
 * is on, and whether a failure notice shows. Each setter stores the value and raises
 * PropertyChanged, even when the value is unchanged.
 */
namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class AutoRollConfigViewModel : Prism.Mvvm.BindableBase
    {
        private bool _autoRollSwitchEnabled;
        private bool _autoRollOn;
        private bool _showAutoRollFailed;

        public bool AutoRollSwitchEnabled
        {
            get => _autoRollSwitchEnabled;
            set
            {
                _autoRollSwitchEnabled = value;
                RaisePropertyChanged(nameof(AutoRollSwitchEnabled));
            }
        }

        public bool AutoRollOn
        {
            get => _autoRollOn;
            set
            {
                _autoRollOn = value;
                RaisePropertyChanged(nameof(AutoRollOn));
            }
        }

        public bool ShowAutoRollFailed
        {
            get => _showAutoRollFailed;
            set
            {
                _showAutoRollFailed = value;
                RaisePropertyChanged(nameof(ShowAutoRollFailed));
            }
        }
    }
}
