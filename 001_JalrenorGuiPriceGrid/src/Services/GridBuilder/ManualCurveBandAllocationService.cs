/*
 * Gives each manual-price band the grid cells of its linked curve and the manual curve of the
 * first stream with the same linked curve. Cells are set before curves, and no prices are pushed
 * into the cells here.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="IManualCurveBandAllocationService" />
internal class ManualCurveBandAllocationService : IManualCurveBandAllocationService {
    public void AllocateCurves(IList<ManualPriceHeaderBandInfo> bandHeaders,
        IList<IManualPriceStreamService> priceStreams, Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup) {
        SetPriceCellsOnBands(bandHeaders, curveLookup);
        SetPriceCurvesOnBands(bandHeaders, priceStreams);
    }

    private static void SetPriceCellsOnBands(IEnumerable<ManualPriceHeaderBandInfo> bandHeaders,
        IReadOnlyDictionary<LinkedCurve, List<PriceCellViewModel>> lookup) {
        foreach (var bandHeader in bandHeaders) {
            // Throws KeyNotFoundException when the lookup has no entry for a band's linked curve.
            bandHeader.Details().SetPriceCells(lookup[bandHeader.Details().LinkedCurve]);
        }
    }

    private static void SetPriceCurvesOnBands(IEnumerable<ManualPriceHeaderBandInfo> bandHeaders, IList<IManualPriceStreamService> priceStreams) {
        foreach (var bandHeader in bandHeaders) {
            // Only the first stream for a curve is used, and any later duplicates are ignored.
            var priceStream = priceStreams.FirstOrDefault(p => p.GetDetails().LinkedCurve == bandHeader.Details().LinkedCurve);
            // A band without a matching stream keeps whatever manual curve it already had.
            if (priceStream != null) {
                bandHeader.SetManualCurve(priceStream.ManualCurve);
            }
        }
    }
}
