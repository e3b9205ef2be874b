/*
 * Wires live-curve bands to their grid cells and price streams, then fills those cells from each
 * stream's current snapshot. AllocatePrices first gives every band its cell list from the curve
 * lookup. It then gives both parts of each band the matching stream's curve. Only after that does
 * it read the cells back from each band to update them, so both setup steps must run first.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using System.Linq;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="ILiveCurveBandAllocationService" />
internal class LiveCurveBandAllocationService : ILiveCurveBandAllocationService {
    private readonly IPriceCurveTransformer _priceCurveTransformer;
    private readonly ILivePriceCellUpdateService _livePriceCellUpdateService;

    public LiveCurveBandAllocationService(
        IPriceCurveTransformer updateFromPriceCurveService,
        ILivePriceCellUpdateService updatePriceCellService) {
        _priceCurveTransformer = updateFromPriceCurveService;
        _livePriceCellUpdateService = updatePriceCellService;
    }

    public void AllocatePrices(IList<LivePriceHeaderBandInfo> bandHeaders, IList<ILivePriceStreamService> priceStreams,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup) {
        SetPriceCellsOnBands(bandHeaders, curveLookup);
        SetPriceCurvesOnBands(bandHeaders, priceStreams);

        foreach (LivePriceHeaderBandInfo band in bandHeaders) {
            // Streams are matched to bands by linked curve, and the first match wins. A band with
            // no matching stream gets no prices here.
            ILivePriceStreamService? service = priceStreams.FirstOrDefault(s => s.GetDetails().LinkedCurve == band.LinkedCurve);
            // A stream that has no snapshot yet leaves the band's cells at their current values.
            if (service != null && service.PriceCurveSnapshot != null) {
                List<PriceCellViewModel> bandPriceCells = band.Details().PriceCells();

                _priceCurveTransformer.UpdatePriceCellsFromPriceCurve(bandPriceCells, service.PriceCurveSnapshot);
                bandPriceCells.ForEach(pc => {
                    // Each cell's live price and change-on-close are refreshed after the
                    // transformer has written the curve values into the cells.
                    _livePriceCellUpdateService.UpdatePriceCell(pc.LivePrice, pc.ChangeOnClose);
                });

            }
        }
    }

    private static void SetPriceCellsOnBands(IEnumerable<LivePriceHeaderBandInfo> bandHeaders,
        IReadOnlyDictionary<LinkedCurve, List<PriceCellViewModel>> lookup) {
        foreach (var bandHeader in bandHeaders) {
            // Indexing throws KeyNotFoundException when the lookup has no cells for a band's
            // curve, so the lookup must hold an entry for every band's curve.
            bandHeader.Details().SetPriceCells(lookup[bandHeader.Details().LinkedCurve]);
        }
    }

    private static void SetPriceCurvesOnBands(IEnumerable<LivePriceHeaderBandInfo> bandHeaders, IList<ILivePriceStreamService> priceStreams) {
        foreach (var bandHeader in bandHeaders) {
            ILivePriceStreamService? priceStream = priceStreams.FirstOrDefault(p => p.GetDetails().LinkedCurve == bandHeader.Details().LinkedCurve);
            if (priceStream != null) {
                bandHeader.LivePriceBandInfo.SetPriceCurve(priceStream.PriceCurve);
                bandHeader.PremiumsBandInfo.SetPriceCurve(priceStream.PriceCurve);
            }
        }
    }
}
