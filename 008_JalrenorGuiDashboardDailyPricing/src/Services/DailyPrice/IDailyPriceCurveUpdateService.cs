/*
 * Contract that updates daily price rows from a manual daily curve definition and a list of EFP
 * month items, with a flag for publisher-editor mode.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DailyPrice
{
    public interface IDailyPriceCurveUpdateService
    {
        void UpdateDailyPrices(IList<DailyPriceRowViewModel> priceRows, ManualCurveDefinition<DailyTenor> dailyCurveDefinition,
            IList<EfpMonthItem> efpMonthItems, bool isPublisherEditor);
    }
}
