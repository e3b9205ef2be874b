/*
 * Supplies EFP month items in two ways: as an observable of lists for a given live price stream,
 * and as a synchronous list snapshot.
 */
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp
{
    public interface IEfpMonthItemsProvider
    {
        IObservable<List<EfpMonthItem>> GetEfpMonthItems(ILivePriceStreamService livePriceStream);

        List<EfpMonthItem> EfpMonthItemsSnapshot();
    }
}
