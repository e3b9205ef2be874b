/*
 * Accepts premium rows for re-sorting and publishes each sorted list through an observable.
 */
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

public interface IPremiumRowSortingService : IDisposable
{
    void RefreshRows(IList<IPremiumThresholdItem> rows);
    IObservable<IList<IPremiumThresholdItem>> RowsSorted { get; }
}
