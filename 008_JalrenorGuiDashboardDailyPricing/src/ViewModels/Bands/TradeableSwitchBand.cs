/*
 * Band whose fixed BandType.TradeableSwitchBand makes BandTemplateSelector choose
 * TradeableSwitchBandTemplate; its only state is the curve group, which raises PropertyChanged on
 * every set.
 */
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands
{
    public class TradeableSwitchBand : BindableBase, IBandInfo
    {
        public BandType BandType => BandType.TradeableSwitchBand;

        private CurveGroup _curveGroup;

        /// <summary>
        /// All the information for this specific curve group
        /// </summary>
        public CurveGroup CurveGroup
        {
            get => _curveGroup;
            set
            {
                _curveGroup = value;
                RaisePropertyChanged();
            }
        }
    }
}
