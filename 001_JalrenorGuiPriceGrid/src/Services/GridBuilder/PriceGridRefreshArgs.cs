/*
 * Bundles what a price grid refresh works with: the live and manual price streams, the band
 * headers split the same way as in BandInfoBuilderResult, the tenor row envelopes, and a lookup
 * from each linked curve to its price cells. The constructor stores each argument as is, so the
 * holder of these arguments shares the same list and dictionary instances with whoever built them.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

internal class PriceGridRefreshArgs(
    List<ILivePriceStreamService> livePriceStreams,
    List<IManualPriceStreamService> manualPriceStreams,
    List<IBandHeaderInfo> bandHeaderInfos,
    List<LivePriceHeaderBandInfo> livePriceHeaderBandInfos,
    List<ManualPriceHeaderBandInfo> manualPriceHeaderBandInfos,
    List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes,
    Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup)
{
    public List<ILivePriceStreamService> LivePriceStreams { get; } = livePriceStreams;
    public List<IManualPriceStreamService> ManualPriceStreams { get; } = manualPriceStreams;
    public List<IBandHeaderInfo> BandHeaderInfos { get; } = bandHeaderInfos;
    public List<LivePriceHeaderBandInfo> LivePriceHeaderBandInfos { get; } = livePriceHeaderBandInfos;
    public List<ManualPriceHeaderBandInfo> ManualPriceHeaderBandInfos { get; } = manualPriceHeaderBandInfos;
    public List<TenorPriceRowEnvelope> TenorPriceRowEnvelopes { get; } = tenorPriceRowEnvelopes;
    /// <summary>
    /// Same shape as the lookup passed to the PriceGridSettingsSelector methods.
    /// </summary>
    public Dictionary<LinkedCurve, List<PriceCellViewModel>> CurveLookup { get; } = curveLookup;
}
