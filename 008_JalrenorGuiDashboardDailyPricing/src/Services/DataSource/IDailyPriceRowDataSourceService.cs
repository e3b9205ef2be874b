/*
 * Exposes daily price rows as two DynamicData change-set streams and a business-day list, gives
 * access to the underlying data source, and removes rows.
 */
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;

public interface IDailyPriceRowDataSourceService
{
    IObservable<IChangeSet<DailyPriceRowViewModel>> ConnectBusinessDays();

    IObservable<IChangeSet<DailyPriceRowViewModel>> ConnectWeeksAndBusinessDays();

    List<DailyPriceRowViewModel> BusinessDayRows();

    IDailyPriceRowDataSource DataSource { get; }

    void RemoveNewRows();

    void RemoveExcessRows();
}
