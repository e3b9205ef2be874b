/*
 * Immutable bundle of results handed over once a price grid has been initialized. It holds the row
 * envelopes, the band header infos and a lookup from each linked curve to its price cells. A flag
 * records whether live prices came back only partly or failed.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Common;

public sealed class PriceGridInitializedArgs(
    List<TenorPriceRowEnvelope> tenorPriceEnvelopes,
    IList<IBandHeaderInfo> bandHeaderInfos,
    Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
    bool livePricesPartialOrFailed)
{
    public List<TenorPriceRowEnvelope> TenorPriceRowEnvelopes { get; } = tenorPriceEnvelopes;
    public IList<IBandHeaderInfo> BandHeaderInfos { get; } = bandHeaderInfos;
    public Dictionary<LinkedCurve, List<PriceCellViewModel>> PriceCurveLookup { get; } = priceCurveLookup;
    public bool LivePricesPartialOrFailed { get; } = livePricesPartialOrFailed;
}
