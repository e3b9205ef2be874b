/*
 * Builds the list of band headers for the daily pricing grid from band info details, a list of
 * live price streams and a dispatcher execution service.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IBandBuilder
{
    List<BandHeader> CreateBands(BandInfoDetails details, IList<ILivePriceStreamService> livePriceStreams, IDispatcherExecutionService dispatcher);
}
