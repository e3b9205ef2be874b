/*
 * Groups three child view models as settable properties, each null until assigned elsewhere.
 */
namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels
{
    public class EomRollToolBarViewModel : Prism.Mvvm.BindableBase
    {
        public AutoRollConfigViewModel AutoRollConfig { get; set; }

        public RollPricesViewModel RollPrices { get; set; }

        public MonthEndResetViewModel MonthEndReset { get; set; }
    }
}
