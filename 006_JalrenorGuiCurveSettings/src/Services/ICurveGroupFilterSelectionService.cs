/*
 * Rebuilds curve-group filter items from a selector and exposes the resulting filter arguments as
 * an observable.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services;

public interface ICurveGroupFilterSelectionService : IDisposable
{
    void RefreshFilterItems(ICurveGroupSelector curveGroupSelector,
                            IList<SelectableCurveGroupItem> filterItems);

    IObservable<CurveGroupFilterArgs> Filter { get; }
}
