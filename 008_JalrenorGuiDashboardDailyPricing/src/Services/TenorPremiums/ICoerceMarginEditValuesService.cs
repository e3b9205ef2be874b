/*
 * Disposable contract that subscribes to the margins of one daily price row in order to coerce
 * edited values, and later unsubscribes.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;

public interface ICoerceMarginEditValuesService: IDisposable
{
    void SubscribeMargins(DailyPriceRowViewModel dailyPrice);

    void UnsubscribeMargins();
}
