/*
 * Header view model for a live price band column. It pairs the band it describes with a curve
 * group and caption text, and BandHeader wraps it as a LivePriceHeader.
 */
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public class LivePriceBandHeader : BindableBase
{
    private CurveGroup _curveGroup;
    private string _header;
    
    public LivePriceBand LivePriceBand { get; set; }

    public CurveGroup CurveGroup
    {
        get => _curveGroup;
        set
        {
            _curveGroup = value;
            RaisePropertyChanged();
        }
    }

    public string Header
    {
        get => _header;
        set
        {
            _header = value;
            RaisePropertyChanged();
        }
    }
}
