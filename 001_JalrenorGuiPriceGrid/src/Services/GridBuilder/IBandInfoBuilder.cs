/*
 * Builds band header infos for one page from the user markets and the price grid view model; the
 * interface has no access modifier, so it is internal.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

interface IBandInfoBuilder
{
    BandInfoBuilderResult GetBandHeaderInfos(int pageNumber, IList<UserMarket> userMarkets, PriceGridViewModel priceGrid);
}
