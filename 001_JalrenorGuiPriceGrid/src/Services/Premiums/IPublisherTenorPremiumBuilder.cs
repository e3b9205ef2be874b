/*
 * Creates a PublisherTenorPremium from an id, a curve id, a publisher id and a read-only list of
 * price cells.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface IPublisherTenorPremiumBuilder
{
    PublisherTenorPremium CreatePublisherTenorPremium(
        int id,
        int curveId,
        int publisherId,
        IReadOnlyList<PriceCellViewModel> priceCells);
}
