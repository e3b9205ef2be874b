/*
 * Carries the three lists built by BandInfoBuilder: all headers in display order with the tenor
 * band first, plus the live and manual headers split out; each list is stored as passed in.
 */
using System.Collections.Generic;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

internal class BandInfoBuilderResult(
    List<IBandHeaderInfo> bandHeaderInfos,
    List<LivePriceHeaderBandInfo> livePriceHeaderBandInfos,
    List<ManualPriceHeaderBandInfo> manualPriceHeaderBandInfos)
{
    public List<IBandHeaderInfo> BandHeaderInfos { get; } = bandHeaderInfos;

    public List<LivePriceHeaderBandInfo> LivePriceHeaderBandInfos { get; } = livePriceHeaderBandInfos;

    public List<ManualPriceHeaderBandInfo> ManualPriceHeaderBandInfos { get; } = manualPriceHeaderBandInfos;
}
