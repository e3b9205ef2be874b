/*
 * Produces a list of tenor price row envelopes from existing tenor price rows, the live and manual
 * price stream services, and a list of linked curves that the parameter name ties to column order.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceGridBuilderService
{
    List<TenorPriceRowEnvelope> GenerateTenorPriceRows(
        IList<TenorPriceRowViewModel> tenorPriceRows,
        List<ILivePriceStreamService> livePriceStreams,
        List<IManualPriceStreamService> manualPriceStreams,
        List<LinkedCurve> columnOrder);
}
