/*
 * Wraps the grid's band header kinds in one type so that one header collection can hold all of
 * them. Each constructor fixes BandHeaderType and sets at most one of the three header references,
 * leaving the others null. A tenor header carries none of them, so readers should switch on
 * BandHeaderType first.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public class BandHeader : BindableBase
{
    public BandHeader(BandHeaderType bandHeaderType)
    {
        // Only TenorHeader is accepted here, because the other kinds need their header object and
        // are built through the overloads below. Any other value throws ArgumentException.
        if (bandHeaderType != BandHeaderType.TenorHeader)
        {
            throw new ArgumentException("Must be type TenorHeader");
        }

        BandHeaderType = bandHeaderType;
    }

    public BandHeader(LivePriceBandHeader bandHeader)
    {
        LivePriceBandHeader = bandHeader;
        BandHeaderType = BandHeaderType.LivePriceHeader;
    }

    public BandHeader(ManualCurveBandHeader bandHeader)
    {
        ManualCurveBandHeader = bandHeader;
        BandHeaderType = BandHeaderType.ManualCurveHeader;
    }

    public BandHeader(TenorPremiumsBandHeader bandHeader)
    {
        TenorPremiumsBandHeader = bandHeader;
        BandHeaderType = BandHeaderType.TenorPremiumsHeader;
    }

    public BandHeaderType BandHeaderType { get; init; }

    public LivePriceBandHeader LivePriceBandHeader { get; init; }

    public ManualCurveBandHeader ManualCurveBandHeader { get; init; }

    public TenorPremiumsBandHeader TenorPremiumsBandHeader { get; init; }
}
